/*
 * Every two seconds, while the shared stTemp value is positive, shows each listed p_ctr's body
 * sprite only when its own first bar is above zero and some target's first bar is at or below
 * zero; otherwise the sprite is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mg_build : MonoBehaviour {
	[System.Serializable]
	public class barClass{
		public p_ctr p_ctr;
		public p_ctr[] target;
	}
	public List<barClass> barList=new List<barClass>();


	void OnEnable(){
		StartCoroutine(barFunc());
	}
	IEnumerator barFunc(){
		while(true){
			yield return new WaitForSeconds(2);
			if(mg_g.GetInst.stTemp>0){
				for(int i=0;i<barList.Count;i++){
					bool dCheck=false;
					// One emptied target is enough to set dCheck, and targets whose first bar is
					// null are skipped.
					for(int j=0;j<barList[i].target.GetLength(0);j++){
						if(barList[i].target[j].mg_bar.bar[0]!=null && barList[i].target[j].mg_bar.bar[0].value<=0){
							dCheck=true;
						}
					}
					if(barList[i].p_ctr.mg_bar.bar[0]!=null){
						if(dCheck){
							if(barList[i].p_ctr.mg_bar.bar[0].value>0f)
								barList[i].p_ctr.mg_bar.bodySprite.alpha=1f;
							else
								barList[i].p_ctr.mg_bar.bodySprite.alpha=0f;
						}else{
							barList[i].p_ctr.mg_bar.bodySprite.alpha=0f;
						}
					}
				}
			}
		}
	}
}
