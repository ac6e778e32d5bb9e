/*
 * Manages the rune slots and a rune inventory picker. runeSlot asks the server for the equipped
 * runes. func_rs0 shows their icons, sums each rune's mg_table stats into ui.runeStatList and
 * lists the positive totals. invenOpen records the chosen slot and type, then fills the picker
 * from ui.runeInven filtered by that type. A picker entry then calls runeEquip, and on success
 * func_rs1 reloads the slots and inventory and closes the picker. Both requests are guarded by the
 * csw flag at their mg_url index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class mg_rune : MonoBehaviour
{
    public static mg_rune GetInst = null;
    void Awake()
    {
        GetInst = this;
    }

    public GameObject[] obj;

    public UILabel[] stateLabel;
    public UISprite[] runeSprite;
    public UILabel[] optionLabel;

    public runeInvenList[] list;

    /// <summary>
    /// invenOpen sets selectSlot, and invenClose and btn_rune clear it. runeInvenList.select
    /// refuses to equip while it is empty.
    /// </summary>
    public string selectSlot = string.Empty;
    public string selectType = string.Empty;

    void Start()
    {
        // Start blanks every slot, option label and picker entry before any reply arrives, then
        // requests the slots and the inventory.
        for (int i = 0; i < stateLabel.GetLength(0); i++)
        {
            stateLabel[i].transform.parent.gameObject.SetActive(false);
        }
        for (int i = 0; i < runeSprite.GetLength(0); i++)
        {
            runeSprite[i].spriteName = string.Empty;
        }
        for (int i = 0; i < optionLabel.GetLength(0); i++)
        {
            optionLabel[i].text = string.Empty;
        }
        for (int i = 0; i < list.GetLength(0); i++)
        {
            list[i].gameObject.SetActive(false);
        }
        runeSlot();
        ui.GetInst.sync_rune_inven();
    }
    public void btn_rune()
    {
        selectSlot = string.Empty;
        if (!mg_main.GetInst.displayList[6].GetActive())
        {
            mg_main.GetInst.displayManager(6);
        }
        else
        {
            mg_main.GetInst.displayManager(0);
        }
    }

    public void runeSlot()
    {
        int index = 23;
        if (mg_url.GetInst.csw[index])
        {
            return;
        }
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("i1", ui.GetInst.info[0]);
        data.Add("i2", ui.GetInst.info[1]);

        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], data);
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
            for (int i = 0; i < runeSprite.GetLength(0); i++)
            {
                runeSprite[i].spriteName = string.Empty;
            }
            for (int i = 0; i < optionLabel.GetLength(0); i++)
            {
                optionLabel[i].text = string.Empty;
            }
            // Every total restarts at en[0], so a repeated reply does not add onto earlier sums.
            for (int i = 0; i < ui.GetInst.runeStatList.GetLength(0); i++)
            {
                ui.GetInst.runeStatList[i] = mg_b.GetInst.en[0];
            }
            // Only the first JSON row is read. Its elements are the slot codes, one per runeSprite
            // in order, so the row must not be longer than runeSprite.
            JsonData jd = json[0];

            for (int i = 0; i < jd.Count; i++)
            {
                runeSprite[i].spriteName = runeIconManager(mg_b.GetInst.d_str(jd[i].ToString()));
                for (int j = 0; j < mg_table.GetInst.runeInfo.Count; j++)
                {
                    // runeInfo codes are compared with the raw reply text, while the icon above
                    // uses the d_str form of the same code.
                    if (mg_table.GetInst.runeInfo[j].code.Equals(jd[i].ToString()))
                    {
                        for (int k = 0; k < mg_table.GetInst.runeInfo[j].info.GetLength(0); k++)
                        {
                            if (mg_table.GetInst.runeInfo[j].info[k].Length > 0)
                            {
                                // Each non-empty info[k] is added to total k as a float and stored
                                // back through e. Two equipped runes with 5 and 3 at k give 8.
                                ui.GetInst.runeStatList[k] = mg_b.GetInst.e(mg_b.GetInst.d_float(ui.GetInst.runeStatList[k]) + mg_b.GetInst.d_float(mg_table.GetInst.runeInfo[j].info[k]));
                            }
                        }
                    }
                }
            }

            // t packs the labels together. Totals of 0, 5, 0, 3 put stat 1 "+5" in optionLabel[0]
            // and stat 3 "+3" in optionLabel[1], leaving the rest blank.
            int t = 0;
            for (int i = 0; i < ui.GetInst.runeStatList.GetLength(0); i++)
            {
                float f = mg_b.GetInst.d_float(ui.GetInst.runeStatList[i]);
                if (f > 0)
                {
                    optionLabel[t].text = mg_b.GetInst.d_str(mg_g.GetInst.sInfoName[i]) + " +" + f;
                    t++;
                }
            }
        }
    }

    public void invenOpen(GameObject value, GameObject value2)
    {
        // The slot key joins both object names with an underscore. selectType keeps only the first
        // name, which rune_inven_update matches against the first part of each rune code.
        selectSlot = value.name + "_" + value2.name;
        selectType = value.name;
        rune_inven_update(selectType);
        obj[0].SetActive(true);
    }
    public void invenClose()
    {
        selectSlot = string.Empty;
        selectType = string.Empty;
        obj[0].SetActive(false);
    }

    public void runeEquip(string value, string value2)
    {
        int index = 24;
        if (mg_url.GetInst.csw[index])
        {
            return;
        }
        // i3 carries the slot and i4 the rune. runeInvenList.select passes both through e before
        // calling here.
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("i1", ui.GetInst.info[0]);
        data.Add("i2", ui.GetInst.info[1]);
        data.Add("i3", value); // 슬롯 위치
        data.Add("i4", value2); // 장착 내용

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
            // Only equip_complete changes state: slots and inventory are requested again, the
            // picker closes and clip 197 plays. Every other status only shows a message.
            if (jd[0].ToString().Equals("not_exist_1"))
            {
                mg_msg.GetInst.setMsg_0("가방에 해당 룬이 존재하지 않습니다.(1)");
            }
            else if (jd[0].ToString().Equals("not_exist_2"))
            {
                mg_msg.GetInst.setMsg_0("가방에 해당 룬이 존재하지 않습니다.(2)");
            }
            else if (jd[0].ToString().Equals("equip_complete"))
            {
                mg_msg.GetInst.setMsg_0("룬 장착 완료!");
                runeSlot();
                ui.GetInst.sync_rune_inven();
                invenClose();
                AudioSource.PlayClipAtPoint(mg_g.GetInst.clipList[197], Vector3.zero);
            }
            else
            {
                mg_msg.GetInst.setMsg_0("Error_No.2" + (index * index).ToString("#00000"));
            }
        }
    }

    public void rune_inven_update(string value)
    {
        int l = 0;
        for (int i = 0; i < ui.GetInst.runeInven.Count; i++)
        {
            string b = mg_b.GetInst.d_str(ui.GetInst.runeInven[i].code);
            // The first underscore-separated part of the code is its type, and only runes of the
            // requested type are considered.
            string[] s = System.Text.RegularExpressions.Regex.Split(mg_b.GetInst.d_str(ui.GetInst.runeInven[i].code), "_");
            if (s[0].Equals(value))
            {
                // A rune with no runeInfo entry of the same code is skipped without using a list
                // entry, so l counts only the entries shown.
                for (int j = 0; j < mg_table.GetInst.runeInfo.Count; j++)
                {
                    if (ui.GetInst.runeInven[i].code.Equals(mg_table.GetInst.runeInfo[j].code))
                    {
                        list[l].code = mg_b.GetInst.d_str(ui.GetInst.runeInven[i].code);
                        list[l].sprite[0].spriteName = runeIconManager(mg_b.GetInst.d_str(ui.GetInst.runeInven[i].code));
                        string g = string.Empty;
                        for (int k = 0; k < mg_table.GetInst.runeInfo[j].info.GetLength(0); k++)
                        {
                            if (mg_table.GetInst.runeInfo[j].info[k].Length > 0)
                            {
                                g = g + "[" + mg_b.GetInst.d_str(mg_g.GetInst.sInfoName[k]) + " +" + mg_b.GetInst.d_str(mg_table.GetInst.runeInfo[j].info[k]) + "] ";
                            }
                        }
                        list[l].label[0].text = g;
                        list[l].label[1].text = "x" + mg_b.GetInst.d_str(ui.GetInst.runeInven[i].count);
                        list[l].gameObject.SetActive(true);
                        l++;
                        // Setting j to Count ends the search after the first match.
                        j = mg_table.GetInst.runeInfo.Count;
                    }
                }
            }
        }
        // Entries after the last one filled are hidden, so a shorter inventory leaves no stale
        // rows.
        for (int i = l; i < list.GetLength(0); i++)
        {
            list[i].gameObject.SetActive(false);
        }
    }

    public string runeIconManager(string value)
    {
        string l = string.Empty;
        string[] s = System.Text.RegularExpressions.Regex.Split(value, "_");
        // A code with fewer than three parts yields an empty sprite name.
        if (s.GetLength(0) < 3)
        {
            return l;
        }
        int t = System.Convert.ToInt32(s[2]);
        // Only the first three parts are used, and the third must be an integer. "a_b_7" maps to
        // "a_b_1" and "a_b_4" to "a_b_0", so icons alternate by parity.
        l = s[0] + "_" + s[1] + "_" + t % 2;

        return l;
    }
}
