/*
 * Drives the attendance bonus grid. Start blanks every attend_list slot and requests the reward
 * table (request 18), which func_rs0 writes as a gold amount per slot. attendFunc (request 19)
 * sends the login values kept in ui.info. func_rs1 then reports either a new bonus or an earlier
 * claim, numbers and marks the slots from the returned attendance count, and opens display 4.
 * btn_attend sends that request, or goes back to display 0 when display 4 is already active.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class mg_attend : MonoBehaviour {

    public static mg_attend GetInst = null;
    public attend_list[] list;

    private void Awake()
    {
        GetInst = this;
    }

    private void Start()
    {
        init();
        setReward();
    }

    private void init()
    {
        // Each slot shows "0" as its number and "0 골드" as its reward, and label[2], the mark
        // func_rs1 turns on for counted days, is hidden.
        for (int i = 0; i < list.GetLength(0); i++)
        {
            list[i].label[0].text = "0";
            list[i].label[1].text = "0 골드";
            list[i].label[2].gameObject.SetActive(false);
        }
    }

    public void btn_attend()
    {
        if (!mg_main.GetInst.displayList[4].GetActive())
        {
            attendFunc();
        }
        else
        {
            mg_main.GetInst.displayManager(0);
        }
    }

    /// <summary>
    /// 출석보너스 리스트
    /// </summary>
    public void setReward()
    {
        int index = 18;
        // The request is skipped while csw[18] is set; the flag goes up right after a send that
        // carries no form fields.
        if (mg_url.GetInst.csw[index]) return;

        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], null);
        mg_url.GetInst.csw[index] = true;
    }

    public void func_rs0(int index, JsonData json)
    {
        if (json == null || json.Count == 0) { mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000")); return; }

        if (json.Count > 0)
        {
            // init clears every slot first, so slots beyond the reply keep the zero defaults; row
            // i writes list[i], so the reply must not have more rows than list.
            init();

            for (int i = 0; i < json.Count; i++)
            {
                JsonData data = json[i];

                list[i].label[1].text = mg_b.GetInst.d_str(data[0].ToString()) + " 골드";
            }
        }
    }

    public void attendFunc()
    {
        int index = 19;
        if (mg_url.GetInst.csw[index]) return;

        Dictionary<string, string> hash = new Dictionary<string, string>();
        hash.Add("i1", ui.GetInst.info[0]);
        hash.Add("i2", ui.GetInst.info[1]);

        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], hash);
        mg_url.GetInst.csw[index] = true;
    }

    public void func_rs1(int index, JsonData json)
    {
        if (json == null || json.Count == 0) { mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000")); return; }

        JsonData data = json[0];

        if (data.Count > 0)
        {
            // Field 0 is the status, field 1 the gold amount shown, and field 2 the attendance
            // count used to lay out the grid.
            if (data[0].ToString().Equals("attend_complete"))
            {
                Application.OpenURL("http://cafe.example/AttendanceView.nhn?search.clubid=10000000&search.menuid=3");

                mg_msg.GetInst.setMsg_2("[출석 보너스] " + mg_b.GetInst.d_str(data[1].ToString()) + " 골드를 획득하였습니다.");
                ui.GetInst.sync_gold();

                // The count is split into 28-day pages: p is the completed pages and a is the days
                // on the current one. A count of 30 gives p 1 and a 2, so the slots are numbered
                // from 29 and the first two show label[2] instead of their number.
                int p = mg_b.GetInst.d_int(data[2].ToString()) / 28;
                int a = mg_b.GetInst.d_int(data[2].ToString()) % 28;

                for (int i = 0; i < list.GetLength(0); i++)
                {
                    list[i].label[0].text = (p * 28 + i + 1).ToString();

                    if (i < a)
                    {
                        list[i].label[0].gameObject.SetActive(false);
                        list[i].label[2].gameObject.SetActive(true);
                    }
                    else
                    {
                        list[i].label[0].gameObject.SetActive(true);
                        list[i].label[2].gameObject.SetActive(false);
                    }
                }

                mg_main.GetInst.displayManager(4);
            }
            else if (data[0].ToString().Equals("already_attend"))
            {
                mg_msg.GetInst.setMsg_0("오늘 출석보너스는 이미 받았습니다.");
                    
                // The already-claimed reply lays out the grid exactly as the success branch does,
                // only without the gold message, the gold sync and the external page.
                int p = mg_b.GetInst.d_int(data[2].ToString()) / 28;
                int a = mg_b.GetInst.d_int(data[2].ToString()) % 28;

                for (int i = 0; i < list.GetLength(0); i++)
                {
                    list[i].label[0].text = (p * 28 + i + 1).ToString();

                    if (i < a)
                    {
                        list[i].label[0].gameObject.SetActive(false);
                        list[i].label[2].gameObject.SetActive(true);
                    }
                    else
                    {
                        list[i].label[0].gameObject.SetActive(true);
                        list[i].label[2].gameObject.SetActive(false);
                    }
                }

                mg_main.GetInst.displayManager(4);
            }
            else
            {
                // Unknown statuses show code 2, and index 19 squared gives "Error_No.200361".
                mg_msg.GetInst.setMsg_0("Error_No.2" + (index * index).ToString("#00000"));
            }
        }
    }
}
