/*
 * Runs an in-game item shop panel. It fills a price-sorted grid of items for the chosen tab, shows
 * the recipe tree and stats of a picked item, and handles buying and selling against the local
 * player's inventory slots and stat bonus lists. Catalogue strings are passed once through mg_b's
 * e in Start, and lookups then match stored fields against e of a sprite name, while sprites and
 * labels hold the d_str form. Buying runs btnib, selectItemInfo_p for the reduced price, craftFunc
 * and resourceRemove to consume owned components, then setIv_b to place the item and add its
 * bonuses; selling runs selectIvFunc to pick a slot, then btnis. Each change is mirrored to other
 * clients through Photon RPCs on the player's photonView, and resourceReset, selectReset and
 * resourceUpdate redraw the panels afterward.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Most methods go through the static GetInst rather than this, so the code relies on a single live
/// instance in the scene.
/// </summary>
public class mg_st : Photon.MonoBehaviour {
	public GameObject bodyObj;
	/// <summary>
	/// Item catalogue; after Start its string fields hold the e form, and entry order decides the
	/// order in which matching items are written into iList before the grid sorts them.
	/// </summary>
	public stInfo[] stInfoList;

	public UILabel[] tabLabel;
	/// <summary>
	/// Grid cells for the current tab; tabManager indexes this array without a bound check, so it
	/// needs at least as many cells as the largest number of items any one tab matches.
	/// </summary>
	public st_i_list[] iList;
	public UIGrid iGrid;

	/// <summary>
	/// Inventory slot sprites on this panel. selectItemInfo_p and craftFunc treat these sprite
	/// names as the owned items, and "0" marks a cleared slot.
	/// </summary>
	public UISprite[] pivSprite;
	public UILabel[] pivLabel;

	/// <summary>
	/// Root of the recipe tree. resourceReset blanks its sprite name, and while it is blank,
	/// btnib's call to resourceUpdate does nothing.
	/// </summary>
	public UISprite resourceItem;
	public UILabel resourceItem_p;
	/// <summary>
	/// Recipe rows: entry j shows the catalogue item's resourceList[j], and each widget has a price
	/// label at the same index.
	/// </summary>
	public resource[] resourceList;

	/// <summary>
	/// Currently picked item; btnib and btnis both return at once while its sprite name is empty,
	/// which is the state selectReset leaves.
	/// </summary>
	public UISprite selectItem;
	public UILabel[] selectLabel;
	public GameObject[] selectButton;
	public UILabel[] selectSTLabel;
	public UILabel[] selectPSLabel;

	/// <summary>
	/// Its integer text is the amount that tabManager and objOpen compare against cell prices.
	/// </summary>
	public UILabel gLabel;

	/// <summary>
	/// Its read-back integer is added to an item's number to form the tag that marks that item's
	/// stat bonuses, so setIv_b, btnis and resourceRemove all depend on the same value.
	/// </summary>
	public string iuCode = string.Empty;
	/// <summary>
	/// Multiplier on an item's price that gives the sell price shown in selectIvFunc and credited
	/// by btnis.
	/// </summary>
	public string srValue = string.Empty;


	[System.Serializable]
	public class resourseCode{
		public string r_1;
		public string[] r_2;
		public string[] r_3;
	}
	
	[System.Serializable]
	public class stInfo{
		public string name = string.Empty;
		public string code = string.Empty;
		public string price = string.Empty;
		public string[] sIndex;
		public string[] sValue;
		public resourseCode[] resourceList;	
		public string[] uniqueOption;
		public bool enableState;
	}

	[System.Serializable]
	public class resource{
		public UISprite r_1;
		public UILabel r_1_p;
		public UISprite[] r_2;
		public UILabel[] r_2_p;
		public UISprite[] r_3;
		public UILabel[] r_3_p;
	}

	public static mg_st GetInst = null;
	/// <summary>
	/// Set in Awake so other objects can reach the panel from their own Start methods.
	/// </summary>
	void Awake(){
		GetInst = this;
	}

	
	/// <summary>
	/// Must run once: every catalogue string goes through e so later comparisons with e of a sprite
	/// name match, and a second pass would apply e twice. sValue is walked with sIndex's length.
	/// </summary>
	void Start(){
		iuCode = mg_b.GetInst.e(iuCode);
		srValue = mg_b.GetInst.e(srValue);
		for (int i = 0; i < stInfoList.GetLength(0); i++) {
			stInfoList[i].code = mg_b.GetInst.e(stInfoList[i].code);
			stInfoList[i].name = mg_b.GetInst.e(stInfoList[i].name);
			stInfoList[i].price = mg_b.GetInst.e(stInfoList[i].price);
			for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
				stInfoList[i].sIndex[j] = mg_b.GetInst.e(stInfoList[i].sIndex[j]);
				stInfoList[i].sValue[j] = mg_b.GetInst.e(stInfoList[i].sValue[j]);
			}
			for (int j = 0; j < stInfoList[i].resourceList.GetLength(0); j++) {
				// Empty codes are skipped so an empty string still means no component.
				if(stInfoList[i].resourceList[j].r_1.Length > 0){
					stInfoList[i].resourceList[j].r_1 = mg_b.GetInst.e(stInfoList[i].resourceList[j].r_1);
				}
				for (int k = 0; k < stInfoList[i].resourceList[j].r_2.GetLength(0); k++) {
					if(stInfoList[i].resourceList[j].r_2[k].Length > 0){
						stInfoList[i].resourceList[j].r_2[k] = mg_b.GetInst.e(stInfoList[i].resourceList[j].r_2[k]);
					}
				}
				for (int k = 0; k < stInfoList[i].resourceList[j].r_3.GetLength(0); k++) {
					if(stInfoList[i].resourceList[j].r_3[k].Length > 0){
						stInfoList[i].resourceList[j].r_3[k] = mg_b.GetInst.e(stInfoList[i].resourceList[j].r_3[k]);
					}
				}
			}
		}
		// Cells start hidden and named "9999" so that unused cells sort last.
		for (int i = 0; i < iList.GetLength(0); i++) {
			iList[i].name = "9999";
			iList[i].bodyObj.SetActive(false);
		}
		// tabManager parses the object's name as the tab index, so tabLabel[0]'s GameObject must
		// be named "0"; this call also fills the grid and dims it.
		tabManager(tabLabel[0].gameObject);
		resourceReset();
		selectReset();
	}

	/// <summary>
	/// value must be an integer string, and every price label read here must hold integer text or
	/// Convert.ToInt32 throws. Affordable entries get alpha 1 and the rest 0.4; for example, with
	/// "500" a cell priced 450 is opaque and one priced 800 is dimmed.
	/// </summary>
	public void priceViewCheck(string value){
		int i_value = System.Convert.ToInt32(value);
		for (int i = 0; i < iList.GetLength(0); i++) {
			if(iList[i].gameObject.GetActive()){
				int i_value2 = System.Convert.ToInt32(iList[i].pLabel.text);
				if(i_value >= i_value2){
					iList[i].iSprite.alpha = 1f;
				}else{
					iList[i].iSprite.alpha = 0.4f;
				}
			}
		}
		// The root is checked even while hidden, so resourceItem_p must already hold a number when
		// Start first reaches here.
		if(i_value >= System.Convert.ToInt32(resourceItem_p.text)){
			resourceItem.alpha = 1f;
		}else{
			resourceItem.alpha = 0.4f;
		}
		for (int i = 0; i < resourceList.GetLength(0); i++) {
			// Rows whose r_1 is hidden are skipped along with their r_2 and r_3 entries.
			if(resourceList[i].r_1.gameObject.GetActive()){
				if(i_value >= System.Convert.ToInt32(resourceList[i].r_1_p.text)){
					resourceList[i].r_1.alpha = 1f;
				}else{
					resourceList[i].r_1.alpha = 0.4f;
				}
				for (int j = 0; j < resourceList[i].r_2.GetLength(0); j++) {
					if(resourceList[i].r_2[j].gameObject.GetActive()){
						if(i_value >= System.Convert.ToInt32(resourceList[i].r_2_p[j].text)){
							resourceList[i].r_2[j].alpha = 1f;
						}else{
							resourceList[i].r_2[j].alpha = 0.4f;
						}
					}
				}
				for (int j = 0; j < resourceList[i].r_3.GetLength(0); j++) {
					if(resourceList[i].r_3[j].gameObject.GetActive()){
						if(i_value >= System.Convert.ToInt32(resourceList[i].r_3_p[j].text)){
							resourceList[i].r_3[j].alpha = 1f;
						}else{
							resourceList[i].r_3[j].alpha = 0.4f;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Redraws the grid for the tab named by obj. An enabled item is written into the next free
	/// cell when any of its stat indices is in the tab's set: tab 0 takes 0 or 14, tab 1 takes 1 or
	/// 15, tab 2 takes 2, 10 or 12, tab 3 takes 3, 11 or 13, and tabs 4 to 9 take only their own
	/// index. Tab 10 takes items with unique options.
	/// </summary>
	public void tabManager(GameObject obj){
		int index = System.Convert.ToInt32(obj.name);
		int ii_index = 0;
		for (int i = 0; i < tabLabel.GetLength(0); i++) {
			if(i == index){
				tabLabel[i].color = Color.white;
			}else{
				tabLabel[i].color = Color.gray;
			}
		}
		for (int i = 0; i < stInfoList.GetLength(0); i++) {
			if(stInfoList[i].enableState){
				if(index == 0){
					for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
						if(mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 0 || 
						   mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 14){
							// Moving j past the end stops the scan at the first match, so an item
							// with two matching stats fills only one cell.
							j = stInfoList[i].sIndex.GetLength(0);
							iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
							iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
							// Naming the cell after its price lets the numeric grid sort order
							// cells by price; for example, cells named "300", "1200" and "9999"
							// end up in that order.
							iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
							ii_index++;
						}
					}
				}else if(index == 1){
					for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
						if(mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 1 || 
						   mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 15){
							j = stInfoList[i].sIndex.GetLength(0);
							iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
							iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
							iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
							ii_index++;
						}
					}
				}else if(index == 2){
					for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
						if(mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 2 ||
						   mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 10 || 
						   mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 12){
							j = stInfoList[i].sIndex.GetLength(0);
							iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
							iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
							iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
							ii_index++;
						}
					}
				}else if(index == 3){
					for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
						if(mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 3 ||
						   mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 11 || 
						   mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 13){
							j = stInfoList[i].sIndex.GetLength(0);
							iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
							iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
							iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
							ii_index++;
						}
					}
				}else if(index == 4){
					for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
						if(mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 4){
							j = stInfoList[i].sIndex.GetLength(0);
							iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
							iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
							iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
							ii_index++;
						}
					}
				}else if(index == 5){
					for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
						if(mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 5){
							j = stInfoList[i].sIndex.GetLength(0);
							iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
							iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
							iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
							ii_index++;
						}
					}
				}else if(index == 6){
					for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
						if(mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 6){
							j = stInfoList[i].sIndex.GetLength(0);
							iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
							iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
							iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
							ii_index++;
						}
					}
				}else if(index == 7){
					for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
						if(mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 7){
							j = stInfoList[i].sIndex.GetLength(0);
							iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
							iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
							iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
							ii_index++;
						}
					}
				}else if(index == 8){
					for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
						if(mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 8){
							j = stInfoList[i].sIndex.GetLength(0);
							iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
							iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
							iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
							ii_index++;
						}
					}
				}else if(index == 9){
					for (int j = 0; j < stInfoList[i].sIndex.GetLength(0); j++) {
						if(mg_b.GetInst.d_int(stInfoList[i].sIndex[j]) == 9){
							j = stInfoList[i].sIndex.GetLength(0);
							iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
							iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
							iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
							ii_index++;
						}
					}
				}else if(index == 10){
					if(stInfoList[i].uniqueOption.GetLength(0) > 0){
						iList[ii_index].iSprite.spriteName = mg_b.GetInst.d_str(stInfoList[i].code);
						iList[ii_index].pLabel.text = mg_b.GetInst.d_str(stInfoList[i].price);
						iList[ii_index].gameObject.name = iList[ii_index].pLabel.text;
						ii_index++;
					}
				}
			}
		}
		// Cells beyond the last filled one are hidden and renamed "9999" so they fall behind every
		// real price.
		for (int i = 0; i < iList.GetLength(0); i++) {
			if(i < ii_index){
				iList[i].bodyObj.SetActive(true);
			}else{
				iList[i].name = "9999";
				iList[i].bodyObj.SetActive(false);
			}
		}
		iGrid.sorting = UIGrid.Sorting.Number;
		iGrid.Reposition();
		// Dimming runs after the new contents are in place so it reads the new price labels.
		priceViewCheck(gLabel.text);
	}

	/// <summary>
	/// Hides the parent of each recipe sprite and blanks the sprite name; the price labels keep
	/// their last text.
	/// </summary>
	public void resourceReset(){
		resourceItem.transform.parent.gameObject.SetActive(false);	
		resourceItem.spriteName = string.Empty;
		for (int i = 0; i < resourceList.GetLength(0); i++) {
			resourceList[i].r_1.transform.parent.gameObject.SetActive(false);
			resourceList[i].r_1.spriteName = string.Empty;
			for (int j = 0; j < resourceList[i].r_2.GetLength(0); j++) {
				resourceList[i].r_2[j].transform.parent.gameObject.SetActive(false);
				resourceList[i].r_2[j].spriteName = string.Empty;
			}
			for (int j = 0; j < resourceList[i].r_3.GetLength(0); j++) {
				resourceList[i].r_3[j].transform.parent.gameObject.SetActive(false);
				resourceList[i].r_3[j].spriteName = string.Empty;
			}
		}
	}

	/// <summary>
	/// Empties the detail panel and hides both buttons. The blank selectItem sprite name it leaves
	/// is what stops btnib and btnis.
	/// </summary>
	public void selectReset(){
		selectItem.transform.parent.gameObject.SetActive(false);
		selectItem.spriteName = string.Empty;
		selectLabel[0].gameObject.SetActive(false);
		selectLabel[1].gameObject.SetActive(false);
		selectLabel[0].text = string.Empty;
		selectLabel[1].text = string.Empty;
		selectButton[0].SetActive(false);
		selectButton[1].SetActive(false);
		for (int i = 0; i < selectSTLabel.GetLength(0); i++) {
			selectSTLabel[i].text = string.Empty;
		}
		selectPSLabel[0].text = string.Empty;
		GetInst.selectPSLabel[0].multiLine = true;
	}

	/// <summary>
	/// Dims every cell, active or not, at 0.6 against gLabel and then shows obj and hides obj2.
	/// Each cell's price label must hold integer text.
	/// </summary>
	public void objOpen(GameObject obj, GameObject obj2){
		int i_value = System.Convert.ToInt32(gLabel.text);
		for (int i = 0; i < iList.GetLength(0); i++) {
			int i_value2 = System.Convert.ToInt32(iList[i].pLabel.text);
			if(i_value >= i_value2){
				iList[i].iSprite.alpha = 1f;
			}else{
				iList[i].iSprite.alpha = 0.6f;
			}
		}
		obj.SetActive(true);
		obj2.SetActive(false);
	}

	/// <summary>
	/// The reverse of objOpen's swap, without touching the cells.
	/// </summary>
	public void objClose(GameObject obj, GameObject obj2){
		obj.SetActive(false);
		obj2.SetActive(true);
	}

	/// <summary>
	/// Buys the picked item. The checks run in this order: a player controller must exist, an item
	/// must be picked, checksh and checkjg must pass, and the reduced price must be above zero and
	/// no more than hgFunc.
	/// </summary>
	public void btnib(){
		if(mg_g.GetInst.p_ctr == null) return;
		if(GetInst.selectItem.spriteName.Length <= 0) return;
		if(checksh()){
			mg_msg.GetInst.setMsg_0("더 이상 구입이 불가능합니다.");
			return;
		}
		if(checkjg()){
			mg_msg.GetInst.setMsg_0("강타 주문 장착시 구입하실 수 있습니다.");
			return;
		}
		// The price is taken before craftFunc consumes components, because afterward
		// selectItemInfo_p would no longer subtract them; the loop only confirms the item is in
		// the catalogue.
		float itemPrice = 0f;
		for (int i = 0; i < GetInst.stInfoList.GetLength(0); i++) {
			if(GetInst.stInfoList[i].code.Equals(mg_b.GetInst.e(GetInst.selectItem.spriteName))){
				itemPrice = selectItemInfo_p(GetInst.selectItem.spriteName);
			}
		}
		if(itemPrice <= 0f) return;
		if(mg_g.GetInst.hgFunc() < itemPrice){
			mg_msg.GetInst.setMsg_0("골드가 부족합니다.");
			return;
		}
		// ugStore is read before the purchase and grows by the price paid only when a free slot is
		// found.
		float ug = mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.ugStore);
		// Consuming components first frees their slots, so an item built from an owned component
		// can go into the slot that component used.
		craftFunc(GetInst.selectItem.spriteName);	
		bool cB = false;
		for (int i = 0; i < mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0); i++) {
			// cB keeps only the first empty slot, meaning the first slot whose code has length
			// zero.
			if(!cB && mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Length == 0){
				cB = true;
				mg_g.GetInst.p_ctr.p_sta.ugStore = mg_b.GetInst.e((ug + itemPrice));
				setIv_b(i, GetInst.selectItem.spriteName);
			}
		}
		// Sent whether or not a slot was found, and it carries the current ugStore.
		mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendug", PhotonTargets.Others, 
		                                           mg_g.GetInst.p_ctr.view.viewID, mg_g.GetInst.p_ctr.p_sta.ugStore);
		if(cB){
			mg_msg.GetInst.setMsg_0("구매 완료!");
			mg_g.GetInst.cpAudioPlay(mg_g.GetInst.p_ctr, 21);
		}else{
			mg_msg.GetInst.setMsg_0("인벤토리가 가득 찼습니다!");
		}
		mg_g.GetInst.cur_g();
		// Redraws the tree for the root that was shown, so its prices reflect the components just
		// consumed, and then clears the selection.
		resourceUpdate(GetInst.resourceItem.spriteName);
		selectReset();
	}

	/// <summary>
	/// Returns true when the pick is blocked by an item already held. Picking "9" is blocked if any
	/// slot's code matches en[9] or en[70] to en[76]. Picking "70" to "76" is blocked if any slot
	/// matches en[70] to en[76]. Every other pick passes.
	/// </summary>
	bool checksh(){
		bool b_rst = false;
		if(GetInst.selectItem.spriteName.Equals("9")){
			for (int i = 0; i < mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0); i++) {
				if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[ 9]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[70]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[71]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[72]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[73]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[74]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[75]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[76])){
					b_rst = true;
				}
			}
		}else if(GetInst.selectItem.spriteName.Equals("70") || 
		         GetInst.selectItem.spriteName.Equals("71") ||
		         GetInst.selectItem.spriteName.Equals("72") ||
		         GetInst.selectItem.spriteName.Equals("73") ||
		         GetInst.selectItem.spriteName.Equals("74") ||
		         GetInst.selectItem.spriteName.Equals("75") ||
		         GetInst.selectItem.spriteName.Equals("76")){
			for (int i = 0; i < mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0); i++) {
				if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[70]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[71]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[72]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[73]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[74]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[75]) ||
				   mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[76])){
					b_rst = true;
				}
			}
		}
		return b_rst;
	}

	/// <summary>
	/// Picks "4" and "101" to "108" are allowed only when key bar slot 6 or 7 shows the sprite
	/// "spell_0"; otherwise btnib shows its spell message. Every other pick passes.
	/// </summary>
	bool checkjg(){
		bool b_rst = false;
		if(GetInst.selectItem.spriteName.Equals("4") || 
		   GetInst.selectItem.spriteName.Equals("101") ||
		   GetInst.selectItem.spriteName.Equals("102") ||
		   GetInst.selectItem.spriteName.Equals("103") ||
		   GetInst.selectItem.spriteName.Equals("104") ||
		   GetInst.selectItem.spriteName.Equals("105") ||
		   GetInst.selectItem.spriteName.Equals("106") ||
		   GetInst.selectItem.spriteName.Equals("107") ||
		   GetInst.selectItem.spriteName.Equals("108")){
			if(mg_key.GetInst.barList[6].skillSprite.spriteName.Equals("spell_0") ||
			   mg_key.GetInst.barList[7].skillSprite.spriteName.Equals("spell_0")){
				b_rst = false;
			}else{
				b_rst = true;
			}
		}
		return b_rst;
	}

	/// <summary>
	/// Puts item value into slot index with count "1" and shows it on both panels. It then adds one
	/// permanent bonus for each stat in sIndex, tagged with fcode so btnis or resourceRemove can
	/// find it. With value "70" and iuCode reading back as N, each bonus gets tag 70 + N. value
	/// must be a numeric catalogue code.
	/// </summary>
	public void setIv_b(int index, string value){
		mg_g.GetInst.p_ctr.p_sta.ivList[index].code = mg_b.GetInst.e(value);
		mg_g.GetInst.p_ctr.p_sta.ivList[index].count = mg_b.GetInst.e("1");
		mg_g.GetInst.pivSprite[index].spriteName = value;
		pivSprite[index].spriteName = value;
		int fcode = 0;
		int[] icode = null;
		int[] ivalue = null;
		for (int i = 0; i < GetInst.stInfoList.GetLength(0); i++) {
			if(GetInst.stInfoList[i].code.Equals(mg_b.GetInst.e(value))){
				fcode = System.Convert.ToInt32(value) + mg_b.GetInst.d_int(GetInst.iuCode);
				icode = new int[GetInst.stInfoList[i].sIndex.GetLength(0)];
				ivalue = new int[GetInst.stInfoList[i].sValue.GetLength(0)];
				for (int j = 0; j < GetInst.stInfoList[i].sIndex.GetLength(0); j++) {
					icode[j] = mg_b.GetInst.d_int(GetInst.stInfoList[i].sIndex[j]);
					ivalue[j] = mg_b.GetInst.d_int(GetInst.stInfoList[i].sValue[j]);
				}
			}
		}
		for (int i = 0; i < icode.GetLength(0); i++) {
			mg_g.GetInst.p_ctr.p_sta.statInfo[icode[i]].incValue.Add(mg_b.GetInst.e(ivalue[i]));
			mg_g.GetInst.p_ctr.p_sta.statInfo[icode[i]].incCode.Add(fcode);
			// An infinite time keeps the bonus until it is removed by its tag.
			mg_g.GetInst.p_ctr.p_sta.statInfo[icode[i]].incTime.Add(double.PositiveInfinity);	
			mg_g.GetInst.p_ctr.p_sta.cur_stat(icode[i]);
		}
		// Other clients receive the slot index and the plain item code.
		mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendib", PhotonTargets.Others, 
		                                           index, value);
	}

	/// <summary>
	/// Picks inventory slot value for selling. It draws the recipe tree the same way resourceUpdate
	/// does, dims rows against hgFunc, and fills the detail panel with name, sell price, stat lines
	/// and unique options. The index is stored before the checks, so btnis later sees it even when
	/// this call returns early.
	/// </summary>
	public void selectIvFunc(string value){
		selectIvIndex = System.Convert.ToInt32(value);
		if(selectIvIndex >= pivSprite.GetLength(0)) return;
		// An empty slot has a code of length zero.
		if(mg_g.GetInst.p_ctr.p_sta.ivList[selectIvIndex].code.Length <= 0) return;

		GetInst.resourceReset();
		GetInst.selectReset();
		for (int i = 0; i < GetInst.stInfoList.GetLength(0); i++) {
			// Slot codes are stored in the same e form as catalogue codes, so they compare
			// directly.
			if(GetInst.stInfoList[i].code.Equals(mg_g.GetInst.p_ctr.p_sta.ivList[selectIvIndex].code)){
				GetInst.resourceItem.spriteName = mg_b.GetInst.d_str(GetInst.stInfoList[i].code);
				GetInst.resourceItem.transform.parent.gameObject.SetActive(true);	
				GetInst.resourceItem_p.text = GetInst.selectItemInfo_p(GetInst.resourceItem.spriteName).ToString("#0");
				for (int j = 0; j < GetInst.stInfoList[i].resourceList.GetLength(0); j++) {
					if(GetInst.stInfoList[i].resourceList[j].r_1.Length > 0){
						string v = mg_b.GetInst.d_str(GetInst.stInfoList[i].resourceList[j].r_1);
						GetInst.resourceList[j].r_1.spriteName = v;
						GetInst.resourceList[j].r_1.transform.parent.gameObject.SetActive(true);
						GetInst.resourceList[j].r_1_p.text = GetInst.selectItemInfo_p(v).ToString("#0");
						for (int k = 0; k < GetInst.stInfoList[i].resourceList[j].r_2.GetLength(0); k++) {
							if(GetInst.stInfoList[i].resourceList[j].r_2[k].Length > 0){
								v = mg_b.GetInst.d_str(GetInst.stInfoList[i].resourceList[j].r_2[k]);
								GetInst.resourceList[j].r_2[k].spriteName = v;
								GetInst.resourceList[j].r_2[k].transform.parent.gameObject.SetActive(true);	
								GetInst.resourceList[j].r_2_p[k].text = GetInst.selectItemInfo_p(v).ToString("#0");

								// r_3[k] is drawn only under a non-empty r_2[k], and only when r_3
								// has that many entries.
								if(k < GetInst.stInfoList[i].resourceList[j].r_3.GetLength(0)){
									if(GetInst.stInfoList[i].resourceList[j].r_3[k].Length > 0){
										v = mg_b.GetInst.d_str(GetInst.stInfoList[i].resourceList[j].r_3[k]);
										GetInst.resourceList[j].r_3[k].spriteName = v;
										GetInst.resourceList[j].r_3[k].transform.parent.gameObject.SetActive(true);	
										GetInst.resourceList[j].r_3_p[k].text = GetInst.selectItemInfo_p(v).ToString("#0");
									}
								}
							}
						}
					}
				}
				GetInst.priceViewCheck(mg_g.GetInst.hgFunc().ToString("#0"));
				GetInst.selectItem.spriteName = mg_b.GetInst.d_str(GetInst.stInfoList[i].code);
				GetInst.selectItem.transform.parent.gameObject.SetActive(true);	
				GetInst.selectLabel[0].text = mg_b.GetInst.d_str(GetInst.stInfoList[i].name);
				GetInst.selectLabel[0].gameObject.SetActive(true);
				// Shows price times srValue rounded to a whole number, which is the amount btnis
				// credits; for example, price 1000 and srValue 0.7 give "700".
				GetInst.selectLabel[1].text = (mg_b.GetInst.d_float(GetInst.stInfoList[i].price) * mg_b.GetInst.d_float(srValue)).ToString("#0");
				GetInst.selectLabel[1].gameObject.SetActive(true);
				GetInst.selectButton[0].SetActive(false);		
				GetInst.selectButton[1].SetActive(true);				
				int gii = 0;
				for (int j = 0; j < GetInst.stInfoList[i].sIndex.GetLength(0); j++) {
					// Stat indices outside sInfoName are skipped, and lines stop once every
					// selectSTLabel is filled. Indices 7, 8, 9, 12, 13, 18 and 19 get a % suffix.
					int optIndex = mg_b.GetInst.d_int(GetInst.stInfoList[i].sIndex[j]);
					if(optIndex < mg_g.GetInst.sInfoName.GetLength(0)){	
						if(gii < GetInst.selectSTLabel.GetLength(0)){
							string per = string.Empty;		
							if(optIndex == 7 || optIndex == 8 || optIndex == 9 || optIndex == 12 || optIndex == 13 ||
							   optIndex == 18 || optIndex == 19){
								per = "%";
							}

							GetInst.selectSTLabel[gii].text = mg_b.GetInst.d_str(mg_g.GetInst.sInfoName[optIndex]) + 
								" +" + mg_b.GetInst.d_str(GetInst.stInfoList[i].sValue[j]) + per;
							gii++;
						}
					}
				}
				if(GetInst.stInfoList[i].uniqueOption.GetLength(0) > 0){
					selectPSLabel[0].text = string.Empty;
					for (int j = 0; j < GetInst.stInfoList[i].uniqueOption.GetLength(0); j++) {
						// Each unique option gets a prefix coloured with NGUI's [rrggbb]…[-]
						// markup and a blank line after it.
						selectPSLabel[0].text += "[ffbb00]고유 효과[-] : " + GetInst.stInfoList[i].uniqueOption[j] + "\n\n";
					}
				}else{
					selectPSLabel[0].text = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// 9999 stands for no slot picked; btnis rejects any index not below pivSprite's length.
	/// </summary>
	public int selectIvIndex = 9999;
	/// <summary>
	/// Sells the item in selectIvIndex, but only while that slot still holds the item shown in
	/// selectItem, so a stale pick does nothing. It adds price times srValue to ogStore and empties
	/// the slot. It removes one bonus carrying the item's tag from each stat, then tells other
	/// clients about the slot and the new ogStore.
	/// </summary>
	public void btnis(){
		if(mg_g.GetInst.p_ctr == null) return;
		if(GetInst.selectItem.spriteName.Length <= 0) return;
		if(selectIvIndex >= pivSprite.GetLength(0)) return;
		if(!mg_g.GetInst.p_ctr.p_sta.ivList[selectIvIndex].code.Equals(mg_b.GetInst.e(GetInst.selectItem.spriteName))) return;
		
		float itemPrice = 0f;
		for (int i = 0; i < GetInst.stInfoList.GetLength(0); i++) {
			if(GetInst.stInfoList[i].code.Equals(mg_b.GetInst.e(GetInst.selectItem.spriteName))){
				itemPrice = mg_b.GetInst.d_float(GetInst.stInfoList[i].price) * mg_b.GetInst.d_float(srValue);
			}
		}
		if(itemPrice <= 0f) return;

		float og = mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.ogStore);
		mg_g.GetInst.p_ctr.p_sta.ogStore = mg_b.GetInst.e((og + itemPrice));
		mg_g.GetInst.p_ctr.p_sta.ivList[selectIvIndex].code = string.Empty;
		mg_g.GetInst.p_ctr.p_sta.ivList[selectIvIndex].count = string.Empty;
		mg_g.GetInst.pivSprite[selectIvIndex].spriteName = "0";
		pivSprite[selectIvIndex].spriteName = "0";

		int fcode = System.Convert.ToInt32(selectItem.spriteName) + mg_b.GetInst.d_int(GetInst.iuCode);
		for (int i = 0; i < mg_g.GetInst.p_ctr.p_sta.statInfo.GetLength(0); i++) {
			bool cB = false;
			for (int j = 0; j < mg_g.GetInst.p_ctr.p_sta.statInfo[i].incCode.Count; j++) {
				// cB limits removal to the first matching bonus per stat, and the tags are
				// compared as strings.
				if(!cB){
					if(mg_g.GetInst.p_ctr.p_sta.statInfo[i].incCode[j].ToString().Equals(fcode.ToString())){
						cB = true;
						mg_g.GetInst.p_ctr.p_sta.statInfo[i].incCode.RemoveAt(j);
						mg_g.GetInst.p_ctr.p_sta.statInfo[i].incValue.RemoveAt(j);
						mg_g.GetInst.p_ctr.p_sta.statInfo[i].incTime.RemoveAt(j);
						mg_g.GetInst.p_ctr.p_sta.cur_stat(i);
					}
				}
			}
		}

		mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendis", PhotonTargets.Others, 
		                                           selectIvIndex, GetInst.selectItem.spriteName);                    
		// Sendog carries ogStore, cStore and a zero float.
		mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendog", PhotonTargets.Others, mg_g.GetInst.p_ctr.view.viewID, 
		                                           mg_g.GetInst.p_ctr.p_sta.ogStore, mg_g.GetInst.p_ctr.p_sta.cStore, 0f);	
		mg_g.GetInst.cpAudioPlay(mg_g.GetInst.p_ctr, 22);
		mg_g.GetInst.cur_g();
		resourceReset();
		selectReset();
	}

	/// <summary>
	/// Price of value after crediting owned components. It starts from the catalogue price and
	/// lists every component of each branch with a non-empty r_1 (r_1, then its r_2 and r_3), each
	/// priced by itemPriceFunc. For each listed component it then subtracts that price once if an
	/// unused slot holds it. Example: price 1000 with r_1 A at 400 and r_2 B at 150 gives 600 when
	/// A is held and 450 when A and B are held. An unknown code gives 0.
	/// </summary>
	public float selectItemInfo_p(string value){
		float rst = 0;
		string euserCode = mg_b.GetInst.e(value);
		List<string> rCode = new List<string>();
		List<float> iPrice = new List<float>();
		for (int i = 0; i < GetInst.stInfoList.GetLength(0); i++) {
			if(GetInst.stInfoList[i].code.ToString().Equals(euserCode)){
				rst =  mg_b.GetInst.d_float(GetInst.stInfoList[i].price);
				for (int j = 0; j < GetInst.stInfoList[i].resourceList.GetLength(0); j++) {
					if(GetInst.stInfoList[i].resourceList[j].r_1.Length > 0){
						rCode.Add(GetInst.stInfoList[i].resourceList[j].r_1);
						iPrice.Add(itemPriceFunc(GetInst.stInfoList[i].resourceList[j].r_1));
						for (int k = 0; k < GetInst.stInfoList[i].resourceList[j].r_2.GetLength(0); k++) {
							if(GetInst.stInfoList[i].resourceList[j].r_2[k].Length > 0){
								rCode.Add(GetInst.stInfoList[i].resourceList[j].r_2[k]);
								iPrice.Add(itemPriceFunc(GetInst.stInfoList[i].resourceList[j].r_2[k]));
							}
						}
						for (int k = 0; k < GetInst.stInfoList[i].resourceList[j].r_3.GetLength(0); k++) {
							if(GetInst.stInfoList[i].resourceList[j].r_3[k].Length > 0){
								rCode.Add(GetInst.stInfoList[i].resourceList[j].r_3[k]);
								iPrice.Add(itemPriceFunc(GetInst.stInfoList[i].resourceList[j].r_3[k]));
							}
						}
					}
				}
			}
		}

		// useb keeps one owned copy from paying for two identical components, and moving j past
		// the end goes on to the next component after a match.
		bool[] useb = new bool[pivSprite.GetLength(0)];
		for (int i = 0; i < rCode.Count; i++) {
			for (int j = 0; j < pivSprite.GetLength(0); j++) {
				if(!useb[j] && rCode[i].Equals(mg_b.GetInst.e(pivSprite[j].spriteName))){
					useb[j] = true;
					j = pivSprite.GetLength(0);
					rst -= iPrice[i];
				}
			}
		}
		return rst;
	}

	/// <summary>
	/// value must already be in the stored e form, as branch codes are. The result is the last
	/// matching item's price, or 0 when none match.
	/// </summary>
	public float itemPriceFunc(string value){
		float rst_p = 0f;
		for (int i = 0; i < GetInst.stInfoList.GetLength(0); i++) {
			if(GetInst.stInfoList[i].code.ToString().Equals(value)){
				rst_p = mg_b.GetInst.d_float(GetInst.stInfoList[i].price);
			}
		}
		return rst_p;
	}

	/// <summary>
	/// Consumes the owned components of value. It builds the same component list and does the same
	/// one-slot-per-component matching as selectItemInfo_p, so with the same slots, the slots
	/// credited in the price are the ones emptied through resourceRemove.
	/// </summary>
	public void craftFunc(string value){
		string eCode = mg_b.GetInst.e(value);
		List<string> rCode = new List<string>();
		for (int i = 0; i < GetInst.stInfoList.GetLength(0); i++) {
			if(GetInst.stInfoList[i].code.ToString().Equals(eCode)){
				for (int j = 0; j < GetInst.stInfoList[i].resourceList.GetLength(0); j++) {
					if(GetInst.stInfoList[i].resourceList[j].r_1.Length > 0){
						rCode.Add(GetInst.stInfoList[i].resourceList[j].r_1);
						for (int k = 0; k < GetInst.stInfoList[i].resourceList[j].r_2.GetLength(0); k++) {
							if(GetInst.stInfoList[i].resourceList[j].r_2[k].Length > 0){
								rCode.Add(GetInst.stInfoList[i].resourceList[j].r_2[k]);
							}
						}
						for (int k = 0; k < GetInst.stInfoList[i].resourceList[j].r_3.GetLength(0); k++) {
							if(GetInst.stInfoList[i].resourceList[j].r_3[k].Length > 0){
								rCode.Add(GetInst.stInfoList[i].resourceList[j].r_3[k]);
							}
						}
					}
				}
			}
		}
		bool[] bTrash = new bool[pivSprite.GetLength(0)];
		for (int i = 0; i < rCode.Count; i++) {
			for (int j = 0; j < pivSprite.GetLength(0); j++) {
				if(!bTrash[j] && rCode[i].Equals(mg_b.GetInst.e(pivSprite[j].spriteName))){
					bTrash[j] = true;
					resourceRemove(j, pivSprite[j].spriteName);
					j = pivSprite.GetLength(0);
				}
			}
		}
	}

	/// <summary>
	/// Empties slot index and shows "0" on both panels. It removes the first bonus tagged value +
	/// iuCode from each stat and recomputes that stat, and setting k to Count ends the scan after
	/// the removal. Other clients get the same Sendis message that btnis sends.
	/// </summary>
	void resourceRemove(int index, string value){
		mg_g.GetInst.p_ctr.p_sta.ivList[index].code = string.Empty;
		mg_g.GetInst.p_ctr.p_sta.ivList[index].count = string.Empty;
		mg_g.GetInst.pivSprite[index].spriteName = "0";
		pivSprite[index].spriteName = "0";
		int fcode = System.Convert.ToInt32(value) + mg_b.GetInst.d_int(GetInst.iuCode);
		for (int j = 0; j < mg_g.GetInst.p_ctr.p_sta.statInfo.GetLength(0); j++) {
			for (int k = 0; k < mg_g.GetInst.p_ctr.p_sta.statInfo[j].incCode.Count; k++) {
				if(mg_g.GetInst.p_ctr.p_sta.statInfo[j].incCode[k] == fcode){
					mg_g.GetInst.p_ctr.p_sta.statInfo[j].incCode.RemoveAt(k);
					mg_g.GetInst.p_ctr.p_sta.statInfo[j].incValue.RemoveAt(k);
					mg_g.GetInst.p_ctr.p_sta.statInfo[j].incTime.RemoveAt(k);
					mg_g.GetInst.p_ctr.p_sta.cur_stat(j);
					k = mg_g.GetInst.p_ctr.p_sta.statInfo[j].incCode.Count;
				}
			}
		}
		mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendis", PhotonTargets.Others, 
		                                           index, value);
	}

	/// <summary>
	/// Redraws the recipe tree for value and clears the detail panel. An empty value, as
	/// resourceReset leaves on resourceItem, changes nothing.
	/// </summary>
	public void resourceUpdate(string value){
		if(value.Length == 0) return;
		string eCode = mg_b.GetInst.e(value);
		GetInst.resourceReset();
		GetInst.selectReset();
		for (int i = 0; i < GetInst.stInfoList.GetLength(0); i++) {
			if(GetInst.stInfoList[i].code.Equals(eCode)){
				GetInst.resourceItem.spriteName = mg_b.GetInst.d_str(GetInst.stInfoList[i].code);
				GetInst.resourceItem.transform.parent.gameObject.SetActive(true);	
				// selectItemInfo_p receives d_str of the stored code, the same form the sprite
				// names hold.
				GetInst.resourceItem_p.text = GetInst.selectItemInfo_p(mg_b.GetInst.d_str(eCode)).ToString("#0");
				for (int j = 0; j < GetInst.stInfoList[i].resourceList.GetLength(0); j++) {
					if(GetInst.stInfoList[i].resourceList[j].r_1.Length > 0){
						string v = mg_b.GetInst.d_str(GetInst.stInfoList[i].resourceList[j].r_1);
						GetInst.resourceList[j].r_1.spriteName = v;
						GetInst.resourceList[j].r_1.transform.parent.gameObject.SetActive(true);
						GetInst.resourceList[j].r_1_p.text = GetInst.selectItemInfo_p(v).ToString("#0");
						for (int k = 0; k < GetInst.stInfoList[i].resourceList[j].r_2.GetLength(0); k++) {
							if(GetInst.stInfoList[i].resourceList[j].r_2[k].Length > 0){
								v = mg_b.GetInst.d_str(GetInst.stInfoList[i].resourceList[j].r_2[k]);
								GetInst.resourceList[j].r_2[k].spriteName = v;
								GetInst.resourceList[j].r_2[k].transform.parent.gameObject.SetActive(true);	
								GetInst.resourceList[j].r_2_p[k].text = GetInst.selectItemInfo_p(v).ToString("#0");

								if(k < GetInst.stInfoList[i].resourceList[j].r_3.GetLength(0)){
									if(GetInst.stInfoList[i].resourceList[j].r_3[k].Length > 0){
										v = mg_b.GetInst.d_str(GetInst.stInfoList[i].resourceList[j].r_3[k]);
										GetInst.resourceList[j].r_3[k].spriteName = v;
										GetInst.resourceList[j].r_3[k].transform.parent.gameObject.SetActive(true);	
										GetInst.resourceList[j].r_3_p[k].text = GetInst.selectItemInfo_p(v).ToString("#0");
									}
								}
							}
						}
					}
				}
				// Rows are dimmed by what hgFunc returns now, not by gLabel.
				GetInst.priceViewCheck(mg_g.GetInst.hgFunc().ToString("#0"));
			}
		}
	}
}
