using UnityEngine;

//전체 매니저


public class mg_m : MonoBehaviour {


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
