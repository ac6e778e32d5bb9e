/*
 * Opens or closes the ranking panel and fills its rows from a server reply. btn_rk sends the
 * request through mg_url before showing panel 2. The reply reaches func_rs0, which hides every row
 * and then fills one row per JSON entry, in order.
 */
using System.Collections;
using UnityEngine;
using LitJson;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class ranking_exp_list : MonoBehaviour
{
    public UILabel[] label;
    public UISprite[] sprite;
}

public class mg_ranking : MonoBehaviour
{
    public static mg_ranking GetInst = null;
    void Awake()
    {
        GetInst = this;
    }

    public ranking_exp_list[] xpList;

    public void btn_rk()
    {
        if (!mg_main.GetInst.displayList[2].GetActive())
        {
            rk_exp();
            mg_main.GetInst.displayManager(2);
        }
        else
        {
            mg_main.GetInst.displayManager(0);
        }
    }

    public void rk_exp()
    {
        int index = 14;
        // While mg_url's csw flag for index 14 stays set, repeated calls send nothing.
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
            // For index 14 the number is 14*14=196, so the message reads "Error_No.100196".
            mg_msg.GetInst.setMsg_0("Error_No.1" + (index * index).ToString("#00000"));
            return;
        }
        if (json.Count > 0)
        {
            for (int j = 0; j < xpList.GetLength(0); j++)
            {
                xpList[j].gameObject.SetActive(false);
            }
            // Expects no more rows than xpList entries. Each row gives a name at jd[0] and a value
            // at jd[1].
            for (int i = 0; i < json.Count; i++)
            {
                JsonData jd = json[i];
                xpList[i].label[0].text = (i + 1) + "위";
                xpList[i].label[1].text = (ui.GetInst.cur_x_t(mg_b.GetInst.e(jd[1].ToString())) + 1) + " " + jd[0].ToString();
                xpList[i].label[2].text = jd[1].ToString();
                xpList[i].gameObject.SetActive(true);
            }
        }
    }
}
