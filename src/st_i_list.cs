/*
 * Each instance is one item slot of the mg_st screen. iClick looks the slot's item up in
 * mg_st.stInfoList by code, then fills mg_st's resource panel (the item, its r_1 rows and their
 * r_2 and r_3 children) with sprites and prices. It then refreshes the price view and fills the
 * detail panel with name, price, stats and unique options. riClick fills only the detail panel.
 * Both resets run before any match is filled in.
 */
using UnityEngine;

/// <summary>
/// st 장비 리스트
/// </summary>
public class st_i_list : MonoBehaviour {

    public GameObject bodyObj;

    public UISprite iSprite;
    public UILabel pLabel;
    public UISprite selectBoder;

    public void iClick()
    {
        // With no sprite name the click does nothing, not even the resets below.
        if (iSprite.spriteName.Length == 0) return;

        // The sprite name goes through mg_b.e so it can be compared with stInfoList codes, which
        // are turned back into sprite names with d_str below.
        string item_code = mg_b.GetInst.e(iSprite.spriteName);

        // The resets run before the search, so a click with no matching code still leaves both
        // panels cleared.
        mg_st.GetInst.resourceReset();
        mg_st.GetInst.selectReset();

        // The loop does not stop at a match, so if two entries share a code the later one's values
        // overwrite the earlier.
        for (int i = 0; i < mg_st.GetInst.stInfoList.GetLength(0); i++)
        {
            if (mg_st.GetInst.stInfoList[i].code.Equals(item_code))
            {
                //선택 장비 재료
                mg_st.GetInst.resourceItem.spriteName = mg_b.GetInst.d_str(mg_st.GetInst.stInfoList[i].code);
                mg_st.GetInst.resourceItem.transform.parent.gameObject.SetActive(true);
                // Prices use the "#0" whole-number format, so a fractional value such as 12.6
                // appears as 13.
                mg_st.GetInst.resourceItem_p.text = mg_st.GetInst.selectItemInfo_p(mg_b.GetInst.d_str(item_code)).ToString("#0");

                for (int rr = 0; rr < mg_st.GetInst.stInfoList[i].resourceList.GetLength(0); rr++)
                {
                    // Row rr is filled only when its r_1 code is non-empty, and empty rows stay as
                    // the reset left them. mg_st.resourceList needs at least as many rows as the
                    // entry.
                    if (mg_st.GetInst.stInfoList[i].resourceList[rr].r_1.Length > 0)
                    {
                        string temp = mg_b.GetInst.d_str(mg_st.GetInst.stInfoList[i].resourceList[rr].r_1);

                        mg_st.GetInst.resourceList[rr].r_1.spriteName = temp;
                        mg_st.GetInst.resourceList[rr].r_1.transform.parent.gameObject.SetActive(true);
                        mg_st.GetInst.resourceList[rr].r_1_p.text = mg_st.GetInst.selectItemInfo_p(temp).ToString("#0");

                        // Each r_2 column is filled when non-empty. r_3 in the same column is read
                        // only when that r_2 was filled and r_3 has that index, so a shorter r_3
                        // array is allowed.
                        for (int rr2 = 0; rr2 < mg_st.GetInst.stInfoList[i].resourceList[rr].r_2.GetLength(0); rr2++)
                        {
                            if (mg_st.GetInst.stInfoList[i].resourceList[rr].r_2[rr2].Length > 0)
                            {
                                temp = mg_b.GetInst.d_str(mg_st.GetInst.stInfoList[i].resourceList[rr].r_2[rr2]);

                                mg_st.GetInst.resourceList[rr].r_2[rr2].spriteName = temp;
                                mg_st.GetInst.resourceList[rr].r_2[rr2].transform.parent.gameObject.SetActive(true);
                                mg_st.GetInst.resourceList[rr].r_2_p[rr2].text = mg_st.GetInst.selectItemInfo_p(temp).ToString("#0");

                                if (rr2 < mg_st.GetInst.stInfoList[i].resourceList[rr].r_3.GetLength(0) && mg_st.GetInst.stInfoList[i].resourceList[rr].r_3[rr2].Length > 0)
                                {
                                    temp = mg_b.GetInst.d_str(mg_st.GetInst.stInfoList[i].resourceList[rr].r_3[rr2]);

                                    mg_st.GetInst.resourceList[rr].r_3[rr2].spriteName = temp;
                                    mg_st.GetInst.resourceList[rr].r_3[rr2].transform.parent.gameObject.SetActive(true);
                                    mg_st.GetInst.resourceList[rr].r_3_p[rr2].text = mg_st.GetInst.selectItemInfo_p(temp).ToString("#0");
                                }
                            }
                        }
                    }
                }

                // After the resource panel, priceViewCheck receives mg_g.hgFunc() in the same
                // whole-number format.
                mg_st.GetInst.priceViewCheck(mg_g.GetInst.hgFunc().ToString("#0"));

                //상세보기
                mg_st.GetInst.selectItem.spriteName = mg_b.GetInst.d_str(mg_st.GetInst.stInfoList[i].code);
                mg_st.GetInst.selectItem.transform.parent.gameObject.SetActive(true);

                mg_st.GetInst.selectLabel[0].text = mg_b.GetInst.d_str(mg_st.GetInst.stInfoList[i].name);
                mg_st.GetInst.selectLabel[0].gameObject.SetActive(true);

                // The detail price is looked up by the decoded sprite name just assigned, the same
                // kind of key passed to selectItemInfo_p above.
                mg_st.GetInst.selectLabel[1].text = mg_st.GetInst.selectItemInfo_p(mg_st.GetInst.selectItem.spriteName).ToString("#0");
                mg_st.GetInst.selectLabel[1].gameObject.SetActive(true);

                // Every selection made here shows selectButton[0] and hides selectButton[1].
                mg_st.GetInst.selectButton[0].SetActive(true);
                mg_st.GetInst.selectButton[1].SetActive(false);

                // ed counts only the stat labels actually filled, so a skipped stat leaves no gap,
                // and filling stops once selectSTLabel is used up.
                int ed = 0;

                for (int ii = 0; ii < mg_st.GetInst.stInfoList[i].sIndex.GetLength(0); ii++)
                {
                    int index = mg_b.GetInst.d_int(mg_st.GetInst.stInfoList[i].sIndex[ii]);

                    // An index at or past the end of sInfoName is skipped rather than read.
                    if (index < mg_g.GetInst.sInfoName.GetLength(0) && ed < mg_st.GetInst.selectSTLabel.GetLength(0))
                    {
                        string temp = string.Empty;

                        // These seven stat indices get a "%" suffix, so index 7 with value 5 reads
                        // as the stat name followed by " +5%".
                        if (index == 7 || index == 8 || index == 9 || index == 12 || index == 13 || index == 18 || index == 19)
                        {
                            temp = "%";
                        }

                        mg_st.GetInst.selectSTLabel[ed].text = mg_b.GetInst.d_str(mg_g.GetInst.sInfoName[index]) + " +" + mg_b.GetInst.d_str(mg_st.GetInst.stInfoList[i].sValue[ii]) + temp;
                        ed++;
                    }
                }

                // Each unique option is appended after the "고유 효과" heading in an NGUI colour tag,
                // followed by two line breaks, so three options give three blocks; with no options
                // the label is emptied.
                if (mg_st.GetInst.stInfoList[i].uniqueOption.GetLength(0) > 0)
                {
                    mg_st.GetInst.selectPSLabel[0].text = string.Empty;
                    for (int auo = 0; auo < mg_st.GetInst.stInfoList[i].uniqueOption.GetLength(0); auo++)
                    {
                        mg_st.GetInst.selectPSLabel[0].text = mg_st.GetInst.selectPSLabel[0].text + "[ffbb00]" + "고유 효과" + "[-]" + " : " + mg_st.GetInst.stInfoList[i].uniqueOption[auo] + "\n\n";
                    }
                }
                else
                {
                    mg_st.GetInst.selectPSLabel[0].text = string.Empty;
                }
            }
        }
    }

    public void riClick()
    {
        if (iSprite.spriteName.Length == 0) return;

        string item_code = mg_b.GetInst.e(iSprite.spriteName);

        // Only the selection is reset, so the resource panel from the last iClick stays; the
        // detail panel and stats are then filled as in iClick.
        mg_st.GetInst.selectReset();

        for (int i = 0; i < mg_st.GetInst.stInfoList.GetLength(0); i++)
        {
            if (mg_st.GetInst.stInfoList[i].code.Equals(item_code))
            {
                //상세보기
                mg_st.GetInst.selectItem.spriteName = mg_b.GetInst.d_str(mg_st.GetInst.stInfoList[i].code);
                mg_st.GetInst.selectItem.transform.parent.gameObject.SetActive(true);

                mg_st.GetInst.selectLabel[0].text = mg_b.GetInst.d_str(mg_st.GetInst.stInfoList[i].name);
                mg_st.GetInst.selectLabel[0].gameObject.SetActive(true);

                mg_st.GetInst.selectLabel[1].text = mg_st.GetInst.selectItemInfo_p(mg_st.GetInst.selectItem.spriteName).ToString("#0");
                mg_st.GetInst.selectLabel[1].gameObject.SetActive(true);

                mg_st.GetInst.selectButton[0].SetActive(true);
                mg_st.GetInst.selectButton[1].SetActive(false);

                int ed = 0;

                for (int ii = 0; ii < mg_st.GetInst.stInfoList[i].sIndex.GetLength(0); ii++)
                {
                    int index = mg_b.GetInst.d_int(mg_st.GetInst.stInfoList[i].sIndex[ii]);

                    if (index < mg_g.GetInst.sInfoName.GetLength(0) && ed < mg_st.GetInst.selectSTLabel.GetLength(0))
                    {
                        string temp = string.Empty;

                        if (index == 7 || index == 8 || index == 9 || index == 12 || index == 13 || index == 18 || index == 19)
                        {
                            temp = "%";
                        }

                        mg_st.GetInst.selectSTLabel[ed].text = mg_b.GetInst.d_str(mg_g.GetInst.sInfoName[index]) + " +" + mg_b.GetInst.d_str(mg_st.GetInst.stInfoList[i].sValue[ii]) + temp;
                        ed++;
                    }
                }

                if (mg_st.GetInst.stInfoList[i].uniqueOption.GetLength(0) > 0)
                {
                    mg_st.GetInst.selectPSLabel[0].text = string.Empty;
                    for (int auo = 0; auo < mg_st.GetInst.stInfoList[i].uniqueOption.GetLength(0); auo++)
                    {
                        mg_st.GetInst.selectPSLabel[0].text = mg_st.GetInst.selectPSLabel[0].text + "[ffbb00]" + "고유 효과" + "[-]" + " : " + mg_st.GetInst.stInfoList[i].uniqueOption[auo] + "\n\n";
                    }
                }
                else
                {
                    mg_st.GetInst.selectPSLabel[0].text = string.Empty;
                }
            }
        }
    }
}
