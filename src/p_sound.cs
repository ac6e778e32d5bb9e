/*
 * At start, every listed audio source gets linear rolloff and an 8-unit minimum distance.
 */
using UnityEngine;

public class p_sound : MonoBehaviour {

	public AudioSource[] audioList;
	
	void Start () {
		for( int i = 0 ; i < audioList.GetLength(0) ; i++ )
		{
			audioList[i].rolloffMode = AudioRolloffMode.Linear;
			audioList[i].minDistance = 8f;
		}
	}
}
