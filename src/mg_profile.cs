/*
 * Draws the profile panel from shared state in ui: a number t taken from xinfo[0], the player
 * name, win and loss counts, two cinfo values, and a bar between two x_t thresholds. It also shows
 * only the rune slots whose number is within t.
 */
using UnityEngine;

public class mg_profile : MonoBehaviour
{
    public static mg_profile GetInst = null;
    public void Awake()
    {
        GetInst = this;
    }

    public UILabel[] pLabel;
    public UISprite[] pSprite;
    public UIProgressBar[] pBar;

    void Start()
    {
        ui.GetInst.sync_score();
    }
    public void profile_update()
    {
        int t = ui.GetInst.cur_x_t(ui.GetInst.xinfo[0]) + 1;
        GetInst.pLabel[0].text = t.ToString();
        GetInst.pLabel[1].text = PhotonNetwork.playerName;
        pLabel[5].text = mg_b.GetInst.d_str(ui.GetInst.sinfo[0]) + "승 " + mg_b.GetInst.d_str(ui.GetInst.sinfo[1]) + "패";

        for (int k = 0; k < mg_rune.GetInst.stateLabel.GetLength(0); k++)
        {
            mg_rune.GetInst.stateLabel[k].transform.parent.gameObject.SetActive(false);
            mg_rune.GetInst.runeSprite[k].gameObject.SetActive(false);
            // Each stateLabel's GameObject name must parse as an integer. Every slot is hidden
            // first and shown again only when that number is at most t.
            if (System.Convert.ToInt32(mg_rune.GetInst.stateLabel[k].name) <= t)
            {
                mg_rune.GetInst.stateLabel[k].transform.parent.gameObject.SetActive(true);
                mg_rune.GetInst.runeSprite[k].gameObject.SetActive(true);
            }
        }
        if (ui.GetInst.x_t.Count > 0)
        {
            float f = mg_b.GetInst.d_float(ui.GetInst.x_t[ui.GetInst.cur_x_t(ui.GetInst.xinfo[0])]);
            // x_t needs an entry after the current index. Example: f=100, n=200, r=150 gives a bar
            // of 0.5 and the text "[ 50 / 100 ]".
            float n = mg_b.GetInst.d_float(ui.GetInst.x_t[ui.GetInst.cur_x_t(ui.GetInst.xinfo[0]) + 1]);
            float r = mg_b.GetInst.d_float(ui.GetInst.xinfo[0]);
            // A value of zero or less empties the bar, but the label below still shows r - f.
            if (r > 0) {
                pBar[0].value = (r - f) / (n - f);
            }
            else
            {
                pBar[0].value = 0;
            }
            pLabel[4].text = "[ " + (r - f) + " / " + (n - f) + " ]";
        }

        pLabel[2].text = mg_b.GetInst.d_str(ui.GetInst.cinfo[0]);
        pLabel[3].text = mg_b.GetInst.d_str(ui.GetInst.cinfo[1]);
    }

    public void btn_charge_1()
    {
        ads.GetInst.ShowRewardedAd();
    }
}
