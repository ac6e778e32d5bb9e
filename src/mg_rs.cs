/*
 * Builds the end-of-match result board and reports the match result to a server. Sendrs posts the
 * result once through mg_url's helper, shows obj[2] and picks the result sprite. func_rs takes the
 * reply and hides obj[2] again. It then copies each team's rows from mg_pi, fills per-player stat
 * labels and bars scaled against the match-wide best, mirrors the clock and scores from mg_g, and
 * writes the rewards from the reply.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Text.RegularExpressions;
using LitJson;

public class mg_rs : MonoBehaviour
{
   
    /// <summary>
    /// Panels switched by index: Btn_continue hides 0 and 1 and shows 3, 2 is visible from Sendrs
    /// until func_rs starts, and 4 is the board func_rs opens.
    /// </summary>
    public GameObject[] obj;

    public UILabel tLabel;
    public UILabel[] sLabel;

    /// <summary>
    /// Rows for each team, filled by index from mg_pi.GetInst.pi_list_a and pi_list_e, so those
    /// arrays need at least as many entries as these.
    /// </summary>
    public mg_pi_list[] pi_list_a;
    public mg_pi_list[] pi_list_e;

    public UILabel[] rLabel;
    public UISprite rSprite;

    /// <summary>
    /// Row backgrounds whose alpha marks the local player's row (0.31) apart from other matched
    /// players (0.16).
    /// </summary>
    public UISprite[] pibg_a;
    public UISprite[] pibg_e;


    /// <summary>
    /// Set in Awake; the last instance to wake is the one other classes reach.
    /// </summary>
    public static mg_rs GetInst = null;
    void Awake()
    {
        GetInst = this;
    }

    /// <summary>
    /// Every panel starts hidden, before any result has been sent.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < obj.GetLength(0); i++)
        {
            obj[i].SetActive(false);
        }
    }
    
    public void Btn_continue()
    {
        obj[0].SetActive(false);
        obj[1].SetActive(false);
        obj[3].SetActive(true);
    }
    
    //게임 전적 보내기.. 1:Win / 2:Defeat / 3:Draw
    //사유 보내기... 1:Win - 목표 결과 달성

    public void Sendrs(int value, int value2, double value3)
    {
        int area = 8;

        // csw[8] works as a send-once flag: it is set right after the request goes out, so later
        // calls return here while it stays true.
        if (mg_url.GetInst.csw[area])
        {
            return;
        }

        Dictionary<string, string> Box = new Dictionary<string, string>();
        Box.Add("i1", ui.GetInst.info[0]);
        Box.Add("i2", ui.GetInst.info[1]);
        // value3 is a double, so it goes to a different e overload than the two ints.
        Box.Add("i3", mg_b.GetInst.e(value));
        Box.Add("i4", mg_b.GetInst.e(value2));
        Box.Add("i5", mg_b.GetInst.e(value3));
        Box.Add("i6", mg_g.GetInst.p_ctr.objectIndex);

        Box.Add("i7", mg_b.GetInst.en[0]);

        // The URL is baseURL joined with urlList[8], the same area index that guards the flag.
        mg_url.GetInst.helper.send(area, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[area], Box);
        mg_url.GetInst.csw[area] = true;

        obj[2].SetActive(true);

        // 1 picks "result_0" and 2 picks "result_1"; any other value, such as 3 for a draw, clears
        // the sprite name so nothing is drawn.
        if(value == 1)
        {
            rSprite.spriteName = "result_0";
        }
        else if (value == 2)
        {
            rSprite.spriteName = "result_1";
        }
        else
        {
            rSprite.spriteName = string.Empty;
        }
    }
    
    // 통신 후 전적판 띄우기
    public void func_rs(int index, JsonData json)
    {
        obj[2].SetActive(false);

        // A null or empty reply only shows an error and leaves the board closed. The code is index
        // squared, padded to at least five digits: index 8 gives 64 and the text
        // "Error_No.100064".
        if (json == null || json.Count == 0)   //처리 잘못했을시 오류 처리
        {
            mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000"));
            return;
        }

        obj[4].SetActive(true);

        //전적판 개인 정보 데이터 갱신하기
        mg_pi.GetInst.view_detail_pi();

        // Only the first four slots are used. Each holds the highest value of that stat across
        // playerList, starting from 0, and is the denominator for the bars below.
        float[] p_stat = new float[10];

        for (int i = 0; i < mg_g.GetInst.playerList.Count; i++)
        {
            if (p_stat[0] < mg_g.GetInst.playerList[i].p_sta.pData[0])
            {
                p_stat[0] = mg_g.GetInst.playerList[i].p_sta.pData[0];
            }
            if (p_stat[1] < mg_g.GetInst.playerList[i].p_sta.pData[1])
            {
                p_stat[1] = mg_g.GetInst.playerList[i].p_sta.pData[1];
            }
            if (p_stat[2] < mg_g.GetInst.playerList[i].p_sta.pData[2])
            {
                p_stat[2] = mg_g.GetInst.playerList[i].p_sta.pData[2];
            }
            if (p_stat[3] < mg_g.GetInst.playerList[i].p_sta.pData[3])
            {
                p_stat[3] = mg_g.GetInst.playerList[i].p_sta.pData[3];
            }
        }

        //a팀
        for (int i = 0; i < pi_list_a.GetLength(0); i++)
        {
            // A row is shown only when the matching mg_pi row has a non-empty first label.
            if (mg_pi.GetInst.pi_list_a[i].bLabel[0].text.Length == 0)
            {
                pi_list_a[i].gameObject.SetActive(false);
            }
            else
            {
                pi_list_a[i].gameObject.SetActive(true);
            }

            for (int j = 0; j < pi_list_a[i].bLabel.GetLength(0); j++) //botton 내부 정보 갱신
            {
                pi_list_a[i].bLabel[j].text = mg_pi.GetInst.pi_list_a[i].bLabel[j].text;
            }
            for (int j = 0; j < pi_list_a[i].bSprite.GetLength(0); j++) 
            {
                pi_list_a[i].bSprite[j].spriteName = mg_pi.GetInst.pi_list_a[i].bSprite[j].spriteName;
            }
            for (int j = 0; j < pi_list_a[i].iSprite.GetLength(0); j++)
            {
                pi_list_a[i].iSprite[j].spriteName = mg_pi.GetInst.pi_list_a[i].iSprite[j].spriteName;
            }

            // Looks for the playerList entry whose objectName equals the second space-separated
            // word of the row's first label, e.g. "Lv3 Player" gives "Player". An empty or
            // one-word label leaves "NULLPLAYER" as the name to match.
            for (int j = 0; j < mg_g.GetInst.playerList.Count; j++)
            {
                string userName = "NULLPLAYER";

                if (mg_pi.GetInst.pi_list_a[i].bLabel[0].text.Length > 0)
                {
                    string[] userID = Regex.Split(mg_pi.GetInst.pi_list_a[i].bLabel[0].text, " ");  //유저 이름 판별하기위한 문자열 가공하기
                    if (userID.GetLength(0) > 1)
                    {
                        userName = userID[1];
                    }
                }

                if (mg_g.GetInst.playerList[j].objectName.Equals(userName))
                {
                    if (PhotonNetwork.playerName.Equals(userName))
                    {
                        pibg_a[i].alpha = 0.31f;
                    }
                    else
                    {
                        pibg_a[i].alpha = 0.16f;
                    }

                    pi_list_a[i].dObj.SetActive(true);

                    pi_list_a[i].dLabel[0].text = mg_g.GetInst.playerList[j].p_sta.pData[0].ToString("#0");
                    pi_list_a[i].dLabel[1].text = mg_g.GetInst.playerList[j].p_sta.pData[1].ToString("#0");
                    pi_list_a[i].dLabel[2].text = mg_g.GetInst.playerList[j].p_sta.pData[2].ToString("#0");
                    pi_list_a[i].dLabel[3].text = mg_g.GetInst.playerList[j].p_sta.pData[3].ToString("#0");

                    // Each bar shows the stat as a fraction of the best value: 12 against a best
                    // of 20 gives 0.6. When either value is 0 or less, the bar keeps its previous
                    // value.
                    if (mg_g.GetInst.playerList[j].p_sta.pData[0] > 0 && p_stat[0] > 0)
                    {
                        pi_list_a[i].dBar[0].value = mg_g.GetInst.playerList[j].p_sta.pData[0] / p_stat[0];
                    }
                    if (mg_g.GetInst.playerList[j].p_sta.pData[1] > 0 && p_stat[1] > 0)
                    {
                        pi_list_a[i].dBar[1].value = mg_g.GetInst.playerList[j].p_sta.pData[1] / p_stat[1];
                    }
                    if (mg_g.GetInst.playerList[j].p_sta.pData[2] > 0 && p_stat[2] > 0)
                    {
                        pi_list_a[i].dBar[2].value = mg_g.GetInst.playerList[j].p_sta.pData[2] / p_stat[2];
                    }
                    if (mg_g.GetInst.playerList[j].p_sta.pData[3] > 0 && p_stat[3] > 0)
                    {
                        pi_list_a[i].dBar[3].value = mg_g.GetInst.playerList[j].p_sta.pData[3] / p_stat[3];
                    }

                    // Setting j to Count stops the search at the first match. Rows with no match
                    // keep their earlier background alpha and detail panel.
                    j = mg_g.GetInst.playerList.Count;
                }
            }
        }

        //e팀
        for (int i = 0; i < pi_list_e.GetLength(0); i++)
        {
            if (mg_pi.GetInst.pi_list_e[i].bLabel[0].text.Length == 0)
            {
                pi_list_e[i].gameObject.SetActive(false);
            }
            else
            {
                pi_list_e[i].gameObject.SetActive(true);
            }

            for (int j = 0; j < pi_list_e[i].bLabel.GetLength(0); j++) //botton 내부 정보 갱신
            {
                pi_list_e[i].bLabel[j].text = mg_pi.GetInst.pi_list_e[i].bLabel[j].text;
            }
            for (int j = 0; j < pi_list_e[i].bSprite.GetLength(0); j++)
            {
                pi_list_e[i].bSprite[j].spriteName = mg_pi.GetInst.pi_list_e[i].bSprite[j].spriteName;
            }
            for (int j = 0; j < pi_list_e[i].iSprite.GetLength(0); j++)
            {
                pi_list_e[i].iSprite[j].spriteName = mg_pi.GetInst.pi_list_e[i].iSprite[j].spriteName;
            }

            for (int j = 0; j < mg_g.GetInst.playerList.Count; j++)
            {
                string userName = "NULLPLAYER";

                if (mg_pi.GetInst.pi_list_e[i].bLabel[0].text.Length > 0)
                {
                    string[] userID = Regex.Split(mg_pi.GetInst.pi_list_e[i].bLabel[0].text, " ");  //유저 이름 판별하기위한 문자열 가공하기
                    if (userID.GetLength(0) > 1)
                    {
                        userName = userID[1];
                    }
                }

                if (mg_g.GetInst.playerList[j].objectName.Equals(userName))
                {
                    if (PhotonNetwork.playerName.Equals(userName))
                    {
                        pibg_e[i].alpha = 0.31f;
                    }
                    else
                    {
                        pibg_e[i].alpha = 0.16f;
                    }

                    pi_list_e[i].dObj.SetActive(true);

                    pi_list_e[i].dLabel[0].text = mg_g.GetInst.playerList[j].p_sta.pData[0].ToString("#0");
                    pi_list_e[i].dLabel[1].text = mg_g.GetInst.playerList[j].p_sta.pData[1].ToString("#0");
                    pi_list_e[i].dLabel[2].text = mg_g.GetInst.playerList[j].p_sta.pData[2].ToString("#0");
                    pi_list_e[i].dLabel[3].text = mg_g.GetInst.playerList[j].p_sta.pData[3].ToString("#0");

                    if (mg_g.GetInst.playerList[j].p_sta.pData[0] > 0 && p_stat[0] > 0)
                    {
                        pi_list_e[i].dBar[0].value = mg_g.GetInst.playerList[j].p_sta.pData[0] / p_stat[0];
                    }
                    if (mg_g.GetInst.playerList[j].p_sta.pData[1] > 0 && p_stat[1] > 0)
                    {
                        pi_list_e[i].dBar[1].value = mg_g.GetInst.playerList[j].p_sta.pData[1] / p_stat[1];
                    }
                    if (mg_g.GetInst.playerList[j].p_sta.pData[2] > 0 && p_stat[2] > 0)
                    {
                        pi_list_e[i].dBar[2].value = mg_g.GetInst.playerList[j].p_sta.pData[2] / p_stat[2];
                    }
                    if (mg_g.GetInst.playerList[j].p_sta.pData[3] > 0 && p_stat[3] > 0)
                    {
                        pi_list_e[i].dBar[3].value = mg_g.GetInst.playerList[j].p_sta.pData[3] / p_stat[3];
                    }

                    j = mg_g.GetInst.playerList.Count;
                }
            }
        }

        //점수
        tLabel.text = mg_g.GetInst.gameTimeLabel.text;

        // The two score labels swap when the local player is not on Blue, so their order follows
        // the local player's team.
        if (mg_g.GetInst.p_ctr.team == teamType.Blue)
        {
            sLabel[0].text = mg_g.GetInst.gsLabel[0].text;
            sLabel[1].text = mg_g.GetInst.gsLabel[1].text;
        }
        else
        {
            sLabel[0].text = mg_g.GetInst.gsLabel[1].text;
            sLabel[1].text = mg_g.GetInst.gsLabel[0].text;
        }

        // Only the master client clears the buffered RPCs of each non-null view in pList.
        for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
        {
            if (PhotonNetwork.isMasterClient && mg_g.GetInst.pList[i] != null)
            {
                PhotonNetwork.RemoveRPCs(mg_g.GetInst.pList[i].view);
            }
        }

        // The reply's first element is read by position: slot 0 is a status string, and slots 1
        // and 2 are the experience and gold amounts.
        JsonData ji = json[0];

        // An "already_reward" status shows a reward error and writes +0 for both rewards, skipping
        // the sync calls.
        if (ji[0].ToString().Equals("already_reward"))
        {
            mg_msg.GetInst.setMsg_0("보상 오류");

            rLabel[0].text = "경험치 +0";
            rLabel[1].text = "골드 +0";

            return;
        }

        // sync_exp and sync_gold run only on this path, after the amounts pass through d_str.
        rLabel[0].text = "경험치 +" + mg_b.GetInst.d_str(ji[1].ToString());
        rLabel[1].text = "골드 +" + mg_b.GetInst.d_str(ji[2].ToString());

        ui.GetInst.sync_exp();
        ui.GetInst.sync_gold();
    }
}
