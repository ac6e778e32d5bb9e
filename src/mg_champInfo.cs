/*
 * Shows one champion's skill panel. setInfo takes a numeric id as text, names five sprites from
 * it, fills the labels from mg_ps data for that id and dims every other entry in list.
 * btn_champInfo opens display 5 on id "0" or returns to display 0. champInfoList entries call
 * setInfo with their own object name. solution opens an external board page chosen by the id
 * stored in selectChamp.
 */
using UnityEngine;

/// <summary>
/// 챔피언 정보
/// </summary>
public class mg_champInfo : MonoBehaviour {

    public static mg_champInfo GetInst = null;
    public champInfoList[] list;

    public UISprite[] sSprite;
    public UILabel[] sLabel;

    public string selectChamp = string.Empty;

    private void Awake()
    {
        GetInst = this;
    }

    public void btn_champInfo()
    {
        if (!mg_main.GetInst.displayList[5].GetActive())
        {
            setInfo("0");

            mg_main.GetInst.displayManager(5);
        }
        else
        {
            mg_main.GetInst.displayManager(0);
        }
    }

    public void setInfo(string value)
    {
        selectChamp = value;
        
        // The value must parse as an integer, so champInfoList objects need numeric names; for "3"
        // the sprites become s_3_p and s_3_0 through s_3_3.
        int index = System.Convert.ToInt32(value);

        sSprite[0].spriteName = "s_" + index + "_p";
        sSprite[1].spriteName = "s_" + index + "_0";
        sSprite[2].spriteName = "s_" + index + "_1";
        sSprite[3].spriteName = "s_" + index + "_2";
        sSprite[4].spriteName = "s_" + index + "_3";

        for (int i = 0; i < sLabel.GetLength(0); i++)
        {
            // sLabel[i] reads sList[i] of the champion at index, so that sList needs at least as
            // many entries as there are labels.
            sLabel[i].text = mg_b.GetInst.d_str(mg_ps.GetInst.ps[index].sList[i].sIntro);
        }

        for (int i = 0; i < list.GetLength(0); i++)
        {
            // Null entries are skipped; the selected entry gets full alpha and every other one
            // 0.3.
            if (list[i] != null)
            {
                if (i == index)
                {
                    list[i].sprite[0].alpha = 1;
                }
                else
                {
                    list[i].sprite[0].alpha = 0.3f;
                }
            }
        }
    }

    /// <summary>
    /// 공략
    /// </summary>
    public void solution()
    {
        // The id picks the menu value, e.g. "8" gives "24", while ids with no branch, such as "12"
        // or "20", keep the default "13".
        string tempLink = "13";

        if (selectChamp.Equals("0"))
        {
            tempLink = "13";
        }
        else if (selectChamp.Equals("1"))
        {
            tempLink = "14";
        }
        else if (selectChamp.Equals("2"))
        {
            tempLink = "15";
        }
        else if (selectChamp.Equals("3"))
        {
            tempLink = "16";
        }
        else if (selectChamp.Equals("4"))
        {
            tempLink = "17";
        }
        else if (selectChamp.Equals("5"))
        {
            tempLink = "18";
        }
        else if (selectChamp.Equals("6"))
        {
            tempLink = "19";
        }
        else if (selectChamp.Equals("7"))
        {
            tempLink = "29";
        }
        else if (selectChamp.Equals("8"))
        {
            tempLink = "24";
        }
        else if (selectChamp.Equals("9"))
        {
            tempLink = "28";
        }
        else if (selectChamp.Equals("10"))
        {
            tempLink = "26";
        }
        else if (selectChamp.Equals("11"))
        {
            tempLink = "25";
        }
        else if (selectChamp.Equals("14"))
        {
            tempLink = "20";
        }
        else if (selectChamp.Equals("15"))
        {
            tempLink = "31";
        }
        else if (selectChamp.Equals("16"))
        {
            tempLink = "27";
        }
        else if (selectChamp.Equals("25"))
        {
            tempLink = "30";
        }

        Application.OpenURL("http://cafe.example/ArticleList.nhn?search.clubid=10000000&search.menuid="+tempLink+"&search.boardtype=L");
    }
}
