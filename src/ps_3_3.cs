/*
	pb_3_, 영향 관장, 빛의 바늘 - 끔찍한 타락 스크립트
*/
using UnityEngine;

public class ps_3_3 : MonoBehaviour {
	
	public p_ctr p_ctr;
	public p_3 p_3;
}
