/*
 * Keeps minimap markers in step with world objects. Start launches one endless coroutine. While
 * mg_g.GetInst.stTemp is positive, it ticks every 0.1 s and maps each target's world x and z onto
 * the marker's local x and y; otherwise it waits 1 s between checks. momp and pmp markers move on
 * every tick and are hidden while their target is gone or its first bar value is not positive,
 * while nmp and tmp markers are placed only once.
 */
using UnityEngine;
using System.Collections;

public class mg_mp : MonoBehaviour {
	public momp[] mompList;
	public nmp[] nmpList;
	public pmp[] pmpList;
	public tmp[] tmpList;
	
	void Start () {
		StartCoroutine(followFunc());
	}
	/// <summary>
	/// setsw is local to the coroutine, so it survives across loop iterations and guards the
	/// one-time placement below.
	/// </summary>
	IEnumerator followFunc(){
		bool setsw = false;
		while(true){
			if(mg_g.GetInst.stTemp > 0){
				for(int i=0;i<mompList.GetLength(0);i++){
					if(mompList[i].gameObject.GetActive()){
						if(mompList[i].target != null && mompList[i].p_ctr.mg_bar.bar[0].value > 0f){
							if(mompList[i].sprite.alpha == 0f){
								mompList[i].sprite.alpha = 1f;
							}
							// The scale 2.75 maps world x,z to marker x,y: a target at x=10, z=-4
							// lands at (27.5, -11, 0).
							mompList[i].tf.localPosition = new Vector3(mompList[i].target.position.x*2.75f,mompList[i].target.position.z*2.75f,0f);
						}else{
							if(mompList[i].sprite.alpha == 1f){
								mompList[i].sprite.alpha = 0f;
							}	
						}
					}
				}
				for(int i=0;i<pmpList.GetLength(0);i++){
					if(pmpList[i].gameObject.GetActive()){
						if(pmpList[i].target != null && pmpList[i].p_ctr.mg_bar.bar[0].value > 0f){
							if(pmpList[i].sprite.alpha == 0f){
								pmpList[i].sprite.alpha = 1f;
							}
							pmpList[i].tf.localPosition = new Vector3(pmpList[i].target.position.x*2.75f,pmpList[i].target.position.z*2.75f,0f);
						}else{
							if(pmpList[i].sprite.alpha == 1f){
								pmpList[i].sprite.alpha = 0f;
							}	
						}
					}
				}
				// This block runs on the first tick with stTemp above zero and never again, so nmp
				// and tmp markers do not follow later movement.
				if(!setsw){
					setsw = true;
					for(int i=0;i<nmpList.GetLength(0);i++){
						if(nmpList[i].gameObject.GetActive()){
							if(nmpList[i].target != null){
								nmpList[i].tf.localPosition = new Vector3(nmpList[i].target.position.x*2.75f,nmpList[i].target.position.z*2.75f,0f);
							}
						}
					}
					for(int i=0;i<tmpList.GetLength(0);i++){
						if(tmpList[i].gameObject.GetActive()){
							if(tmpList[i].target != null){
								tmpList[i].tf.localPosition = new Vector3(tmpList[i].target.position.x*2.75f,tmpList[i].target.position.z*2.75f,0f);
							}
						}
					}
				}
				yield return new WaitForSeconds(0.1f);	
			}else{
				yield return new WaitForSeconds(1f);	
			}
		}
	}
}
