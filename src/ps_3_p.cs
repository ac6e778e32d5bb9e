/*
	pb_3_, 영향 관장, 과잉 불안정 스택 스크립트
*/
using UnityEngine;

public class ps_3_p : MonoBehaviour {
	
	public int UID;
	public Transform tf;
	public p_ctr owner;
	public p_3 owner_p_3;
	public p_ctr target;
	
	public GameObject[] stackObj;
	public int stackValue = 0;
	public double stackTime;
	
	/// <summary>
	/// `stackTime` is an absolute Photon network time; once reached, the object pools itself under
	/// id 23. Nothing happens outside a room.
	/// </summary>
	void Update(){
		if( PhotonNetwork.room == null )	return;
		
		if( PhotonNetwork.time >= stackTime ){
			StartCoroutine( mg_g.GetInst.poolOff(this.gameObject, 0f, 23) );
		}
	}
	
	/// <summary>
	/// Activates only the `stackObj` entry at index `stack` and hides the rest; an out-of-range
	/// stack hides them all.
	/// </summary>
	public void setStack( int stack, double time, float size = 0.8f ){
		for( int i=0; i<stackObj.GetLength(0); i++ ){
			if( i == stack ){
				stackObj[i].SetActive(true);
			}else{
				stackObj[i].SetActive(false);
			}
		}
		
		stackValue = stack;
		stackTime = time;
	}

}
