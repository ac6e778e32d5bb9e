/*
 * Runs the shop panel, which has a skin list and a rune list, each with a purchase confirmation
 * panel. listOpen shows one list object and requests its contents through mg_url. Replies land in
 * func_rs0 for skins and func_rs2 for runes. A row's btn_buy fills a confirmation through bc_open
 * or bc_open_2, and the buy button then sends skin_buy or rune_buy. Their replies in func_rs1 and
 * func_rs3 show a message and ask ui to resync gold and owned items. tabIndex_2 holds the last
 * rune tab and is reused whenever the rune list reopens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class mg_store : MonoBehaviour
{
    public static mg_store GetInst = null;
    void Awake()
    {
        GetInst = this;
    }

    public GameObject[] obj;
    public GameObject[] cObj;

    public UILabel[] tLabel;

    public store_skin_list[] skinList;
    public UILabel[] bcLabel;
    public UISprite[] bcSprite;

    public store_rune_list[] runeList;
    public UILabel[] bcTab_2;
    public UILabel[] bcLabel_2;
    public UISprite[] bcSprite_2;
    public string tabIndex_2 = string.Empty;
    public string runeCode = string.Empty;

    void Start()
    {
        ui.GetInst.sync_skin();
        // The rune tab starts at en[0], the same value that bc_tab_2 picks for tab 0.
        tabIndex_2 = mg_b.GetInst.en[0];
    }

    public void btn_st()
    {
        if (!mg_main.GetInst.displayList[3].GetActive())
        {
            tabManager("0");
            mg_main.GetInst.displayManager(3);
        }
        else
        {
            mg_main.GetInst.displayManager(0);
        }
    }
    public void listOpen(int value)
    {
        // Only obj[value] stays active, and 999 matches no index, so it hides every list. Opening
        // index 0 or 1 also sends that list's request.
        for (int i = 0; i < obj.GetLength(0); i++)
        {
            if (i == value)
            {
                if (i == 0)
                {
                    st_skin();
                }
                else if (i == 1) {
                    st_rune(tabIndex_2);
                }
                obj[i].SetActive(true);
            }
            else
            {
                obj[i].SetActive(false);
            }
        }
        // Every confirmation panel is closed afterwards, so a caller that wants one open must call
        // comOpen after listOpen.
        comOpen(999);
    }
    public void comOpen(int value)
    {
        for (int i = 0; i < cObj.GetLength(0); i++)
        {
            if (i == value)
            {
                cObj[i].SetActive(true);
            }
            else
            {
                cObj[i].SetActive(false);
            }
        }
    }

    public void tabManager(string value)
    {
        // value must be an integer string, or Convert.ToInt32 throws. The selected tab label turns
        // pale yellow and the others gray.
        listOpen(System.Convert.ToInt32(value));
        for (int i = 0; i < tLabel.GetLength(0); i++)
        {
            if (i == System.Convert.ToInt32(value))
            {
                tLabel[i].color = new Color(0.93f, 0.9f, 0.71f);
            }
            else
            {
                tLabel[i].color = Color.gray;
            }
        }
    }

    public void store_skin_update()
    {
        // For each owned skin in ui.skinList, the shop row whose sprite name, passed through e,
        // equals the owned code has its sprite[2] hidden.
        for (int i = 0; i < ui.GetInst.skinList.Count; i++)
        {
            // 999 marks no match. Finding a match ends the inner loop by moving j past the end.
            int f = 999;
            for(int j = 0; j < skinList.GetLength(0); j++)
            {
                if (ui.GetInst.skinList[i].code.Equals(mg_b.GetInst.e(skinList[j].sprite[0].spriteName)))
                {
                    f = j;
                    j = skinList.GetLength(0);
                }
            }
            if (f != 999)
            {
                skinList[f].sprite[2].gameObject.SetActive(false);
            }
        }
    }

    public void st_skin()
    {
        int index = 15;
        if (mg_url.GetInst.csw[index])
        {
            return;
        }
        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], null);
        mg_url.GetInst.csw[index] = true;
    }
    public void func_rs0(int index, JsonData json)
    {
        if (json == null || json.Count == 0)
        {
            mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000"));
            return;
        }
        if (json.Count > 0)
        {
            for (int j = 0; j < skinList.GetLength(0); j++)
            {
                skinList[j].gameObject.SetActive(false);
            }

            // Rows fill in reply order and stop when either the reply rows or the skinList entries
            // run out. sprite[0] takes d_str of jd[1], and sprite[1] takes d_str of jd[0] plus
            // "_0".
            for (int i = 0, j = 0; j < json.Count && i < skinList.GetLength(0); i++, j++)
            {
                JsonData jd = json[j];
                skinList[i].label[0].text = mg_b.GetInst.d_str(jd[2].ToString());
                skinList[i].label[1].text = mg_b.GetInst.d_str(jd[3].ToString());
                skinList[i].label[2].text = mg_b.GetInst.d_str(jd[4].ToString());
                skinList[i].sprite[0].spriteName = mg_b.GetInst.d_str(jd[1].ToString());
                skinList[i].sprite[1].spriteName = mg_b.GetInst.d_str(jd[0].ToString()) + "_0";
                skinList[i].gameObject.SetActive(true);
            }

            // Runs after the rows are filled, so owned skins are matched against the new sprite
            // names.
            store_skin_update();
        }
    }

    public void bc_open(string name, string code, string value0, string value1)
    {
        bcLabel[0].text = name;
        bcSprite[0].spriteName = code;
        bcLabel[1].text = value0;
        bcLabel[2].text = value1;
        // listOpen(999) closes every panel through comOpen(999), so comOpen(0) has to come second
        // to leave the skin confirmation open.
        listOpen(999);
        comOpen(0);
    }
    public void bc_close()
    {
        // Reopening list 0 sends the skin request again when its flag is clear, so the list
        // reloads.
        listOpen(0);
        comOpen(999);
    }

    public void btn_skin_buy(string type)
    {
        // The code comes from bcSprite[0], which bc_open set from the row's sprite name, so a
        // confirmation must be open before buying.
        skin_buy(mg_b.GetInst.e(bcSprite[0].spriteName), mg_b.GetInst.e(type));
    }
    public void skin_buy(string code, string type)
    {
        int index = 16;
        // Sends the player's info[0] and info[1] with the code as i3 and the type as i4. The
        // waiting message appears only when the request is actually sent.
        if (mg_url.GetInst.csw[index])
        {
            return;
        }
        mg_msg.GetInst.setMsg_0("스킨 구입 요청중.");
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("i1", ui.GetInst.info[0]);
        data.Add("i2", ui.GetInst.info[1]);
        data.Add("i3", code);
        data.Add("i4", type);

        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], data);
        mg_url.GetInst.csw[index] = true;
    }
    public void func_rs1(int index, JsonData json)
    {
        if (json == null || json.Count == 0)
        {
            mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000"));
            return;
        }
        JsonData jd = json[0];
        if (jd.Count > 0)
        {
            // The status string picks the follow-up. exist_skin resyncs skins, shortage_gold
            // resyncs gold, and buy_complete closes the confirmation and resyncs both. An unknown
            // status shows an Error_No.2 message.
            if (jd[0].ToString().Equals("exist_skin"))
            {
                mg_msg.GetInst.setMsg_0("이미 구입한 스킨 입니다.");
                ui.GetInst.sync_skin();
            }
            else if (jd[0].ToString().Equals("invalid_value"))
            {
                mg_msg.GetInst.setMsg_0("스킨 정보 오류.");
            }
            else if (jd[0].ToString().Equals("shortage_gold"))
            {
                mg_msg.GetInst.setMsg_0("골드가 부족합니다.");
                ui.GetInst.sync_gold();
            }
            else if (jd[0].ToString().Equals("shortage_ruby"))
            {
                mg_msg.GetInst.setMsg_0("루비가 부족합니다.");
            }
            else if (jd[0].ToString().Equals("buy_complete"))
            {
                mg_msg.GetInst.setMsg_0("스킨 구입 완료!");
                bc_close();
                ui.GetInst.sync_gold();
                ui.GetInst.sync_skin();
            }
            else
            {
                mg_msg.GetInst.setMsg_0("Error_No.2" + (index * index).ToString("#00000"));
            }
        }
    }

    public void bc_tab_2(string value)
    {
        for (int i = 0; i < bcTab_2.GetLength(0); i++)
        {
            // value is compared with each index as text, so "1" selects tab 1. An unmatched value
            // grays every tab and sends nothing.
            if (i.ToString().Equals(value))
            {
                // The chosen tab's en entry is kept in tabIndex_2 and sent as i1, so listOpen(1)
                // later reloads the same tab.
                tabIndex_2 = mg_b.GetInst.en[i];
                st_rune(tabIndex_2);
                bcTab_2[i].color = Color.white;
            }
            else
            {
                bcTab_2[i].color = Color.gray;
            }
        }
    }
    public void st_rune(string value)
    {
        int index = 20;
        if (mg_url.GetInst.csw[index])
        {
            return;
        }
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("i1", value);

        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], data);
        mg_url.GetInst.csw[index] = true;
    }
    public void func_rs2(int index, JsonData json)
    {
        if (json == null || json.Count == 0)
        {
            mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000"));
            return;
        }
        if (json.Count > 0)
        {
            for (int i = 0; i < runeList.GetLength(0); i++)
            {
                runeList[i].gameObject.SetActive(false);
            }
            // i advances only when a reply row matches a runeInfo code, so unknown codes leave no
            // gap. The loop stops when either the reply or runeList runs out.
            for (int i = 0, j = 0; j < json.Count && i < runeList.GetLength(0); j++)
            {
                JsonData jd = json[j];
                for (int l = 0; l < mg_table.GetInst.runeInfo.Count; l++)
                {
                    if (mg_table.GetInst.runeInfo[l].code.Equals(jd[0].ToString()))
                    {
                        // The row keeps the d_str form of the code, and btn_rune_buy passes it
                        // back through e before sending.
                        runeList[i].code = mg_b.GetInst.d_str(jd[0].ToString());
                        runeList[i].sprite[0].spriteName = mg_rune.GetInst.runeIconManager(mg_b.GetInst.d_str(jd[0].ToString()));
                        runeList[i].label[0].text = mg_b.GetInst.d_str(mg_table.GetInst.runeInfo[l].name);
                        runeList[i].label[1].text = mg_b.GetInst.d_str(jd[1].ToString());
                        // opt joins each non-empty stat as "[name +value] ", the same text mg_rune
                        // builds for its picker.
                        string opt = string.Empty;
                        for (int k = 0; k < mg_table.GetInst.runeInfo[l].info.GetLength(0); k++)
                        {
                            if (mg_table.GetInst.runeInfo[l].info[k].Length > 0) {
                                opt = opt + "[" + mg_b.GetInst.d_str(mg_g.GetInst.sInfoName[k]) + " +" + mg_b.GetInst.d_str(mg_table.GetInst.runeInfo[l].info[k]) + "] ";
                            }
                        }
                        runeList[i].label[2].text = opt;
                        runeList[i].gameObject.SetActive(true);
                        // Setting l to Count stops the search after the first match, before i
                        // moves on to the next row.
                        l = mg_table.GetInst.runeInfo.Count;
                        i++;
                    }
                }
            }
        }
    }

    public void bc_open_2(string name, string code, string value0, string option)
    {
        bcLabel_2[0].text = name;
        this.runeCode = code;
        // The icon name comes from runeIconManager, so a code with fewer than three parts gives an
        // empty sprite.
        bcSprite_2[0].spriteName = mg_rune.GetInst.runeIconManager(code);
        bcLabel_2[1].text = value0;
        bcLabel_2[2].text = option;
        listOpen(999);
        comOpen(1);
    }
    public void bc_close_2()
    {
        this.runeCode = string.Empty;
        listOpen(1);
        comOpen(999);
    }

    public void btn_rune_buy()
    {
        rune_buy(mg_b.GetInst.e(this.runeCode));
    }
    public void rune_buy(string code)
    {
        int index = 21;
        if (mg_url.GetInst.csw[index])
        {
            return;
        }
        mg_msg.GetInst.setMsg_0("룬 구입 요청중.");
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("i1", ui.GetInst.info[0]);
        data.Add("i2", ui.GetInst.info[1]);
        data.Add("i3", code);

        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], data);
        mg_url.GetInst.csw[index] = true;
    }
    public void func_rs3(int index, JsonData json)
    {
        if (json == null || json.Count == 0)
        {
            mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000"));
            return;
        }
        JsonData jd = json[0];
        if (jd.Count > 0)
        {
            // On buy_complete the confirmation closes, gold and the rune inventory are resynced
            // and clip 198 plays. shortage_gold only resyncs gold, and unknown statuses show
            // Error_No.2.
            if (jd[0].ToString().Equals("invalid_value"))
            {
                mg_msg.GetInst.setMsg_0("룬 정보 오류.");
            }
            else if (jd[0].ToString().Equals("shortage_gold"))
            {
                mg_msg.GetInst.setMsg_0("골드가 부족합니다.");
                ui.GetInst.sync_gold();
            }
            else if (jd[0].ToString().Equals("buy_complete"))
            {
                mg_msg.GetInst.setMsg_0("룬 구입 완료!");
                bc_close_2();
                ui.GetInst.sync_gold();
                ui.GetInst.sync_rune_inven();
                AudioSource.PlayClipAtPoint(mg_g.GetInst.clipList[198], Vector3.zero);
            }
            else
            {
                mg_msg.GetInst.setMsg_0("Error_No.2" + (index * index).ToString("#00000"));
            }
        }
    }
}
