/*
 * Drives the in-match player info UI: a strip of ally and enemy portraits, and a detail panel that
 * can be toggled. setPi builds the strip by numbering each side's players in playerList order and
 * storing that number as piIndex. The piCheck coroutine then uses piIndex every quarter second to
 * dim portraits, show respawn countdowns and, for allies, copy HP. view_detail_pi rebuilds the
 * detail rows from scratch each time it runs. All player data is read from mg_g.GetInst.
 */
using UnityEngine;
using System;
using System.Collections;

public class mg_pi : MonoBehaviour {
    public static mg_pi GetInst = null;

    /// <summary>
    /// The a-prefixed arrays are the ally strip and the e-prefixed ones the enemy strip. Both are
    /// indexed by piIndex, so each needs at least as many entries as there are players on that
    /// side.
    /// </summary>
    public GameObject[] aObj;
    public UISprite[] aSprite;
    public UILabel[] aLabel;
    public UIProgressBar[] aBar;

    public GameObject[] eObj;
    public UISprite[] eSprite;
    public UILabel[] eLabel;
    public UIProgressBar[] eBar;

    public GameObject[] piObj;
    /// <summary>
    /// These are detail panel rows. They are filled in playerList order by view_detail_pi, not by
    /// piIndex.
    /// </summary>
    public mg_pi_list[] pi_list_a, pi_list_e;
    public TweenPosition TP; public TweenAlpha TA;
    public UISprite[] sSprite; public UILabel[] sLabel;

    public void Awake() { GetInst = this; }
    /// <summary>
    /// Everything starts hidden and blank until setPi and view_detail_pi fill it.
    /// </summary>
    void Start() {
        for (int i = 0; i < aObj.GetLength(0); i++) { aObj[i].SetActive(false); }
        for (int i = 0; i < eObj.GetLength(0); i++) { eObj[i].SetActive(false); }
        for (int i = 0; i < aLabel.GetLength(0); i++) { aLabel[i].text = string.Empty; }
        for (int i = 0; i < eLabel.GetLength(0); i++) { eLabel[i].text = string.Empty; }
        for (int i = 0; i < pi_list_a.GetLength(0); i++) { pi_list_a[i].dObj.SetActive(false); }
        for (int i = 0; i < pi_list_e.GetLength(0); i++) { pi_list_e[i].dObj.SetActive(false); }
    }
    /// <summary>
    /// Coroutines stop when the GameObject is deactivated, so each re-enable starts one fresh loop.
    /// </summary>
    void OnEnable() { StartCoroutine(piCheck()); }
    IEnumerator piCheck() {
        bool roop = true;
        while (roop) {
            // The wait comes first, so the first refresh happens 0.25 seconds after enabling.
            yield return new WaitForSeconds(0.25f);
            for (int i = 0; i < mg_g.GetInst.playerList.Count; i++) {
                if (mg_g.GetInst.playerList[i] == null) { continue; }
                // Players with no team are skipped here but not in setPi.
                if (mg_g.GetInst.playerList[i].team == teamType.None) { continue; }
                //내 팀
                if (mg_g.GetInst.playerList[i].team == mg_g.GetInst.p_ctr.team) {
                    //리스폰 시간 측정
                    if (PhotonNetwork.time < mg_g.GetInst.playerList[i].p_sta.reTimeStore) {
                        // While reTimeStore is ahead of the current time the portrait is greyed
                        // out. With reTimeStore 130.6 and time 120, "#0" rounds 10.6 and the label
                        // shows 11.
                        aSprite[mg_g.GetInst.playerList[i].piIndex].color = new Color(0.4f, 0.4f, 0.4f);
                        aLabel[mg_g.GetInst.playerList[i].piIndex].text = (mg_g.GetInst.playerList[i].p_sta.reTimeStore - PhotonNetwork.time).ToString("#0");
                    } else {
                        aSprite[mg_g.GetInst.playerList[i].piIndex].color = Color.white;
                        aLabel[mg_g.GetInst.playerList[i].piIndex].text = string.Empty;
                    }
                    //Hp
                    aBar[mg_g.GetInst.playerList[i].piIndex].value = mg_g.GetInst.playerList[i].mg_bar.bar[0].value;
                } else if (mg_g.GetInst.playerList[i].team != mg_g.GetInst.p_ctr.team) {
                    //리스폰 시간 측정
                    if (PhotonNetwork.time < mg_g.GetInst.playerList[i].p_sta.reTimeStore) {
                        // Enemy entries get only the dimming and countdown; their bars are not
                        // refreshed in this loop.
                        eSprite[mg_g.GetInst.playerList[i].piIndex].color = new Color(0.4f, 0.4f, 0.4f);
                        eLabel[mg_g.GetInst.playerList[i].piIndex].text = (mg_g.GetInst.playerList[i].p_sta.reTimeStore - PhotonNetwork.time).ToString("#0");
                    } else {
                        eSprite[mg_g.GetInst.playerList[i].piIndex].color = Color.white;
                        eLabel[mg_g.GetInst.playerList[i].piIndex].text = string.Empty;
                    }
                }
            }
        }
    }
    /// <summary>
    /// The j and k counters number allies and enemies separately. For the list [ally, enemy, ally],
    /// piIndex becomes 0, 0 and 1, with j=2 and k=1.
    /// </summary>
    public void setPi() {
        int j = 0;int k = 0;
        for (int i = 0; i < mg_g.GetInst.playerList.Count; i++) {
            if (mg_g.GetInst.playerList[i] != null) {
                if (mg_g.GetInst.playerList[i].team == mg_g.GetInst.p_ctr.team) {
                    //내팀
                    aSprite[j].spriteName = mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].objectIndex)+"_"+ mg_g.GetInst.playerList[i].skinCode;
                    mg_g.GetInst.playerList[i].piIndex = j;
                    j++;
                } else if (mg_g.GetInst.playerList[i].team != mg_g.GetInst.p_ctr.team) {
                    //비팀
                    eSprite[k].spriteName = mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].objectIndex) + "_" + mg_g.GetInst.playerList[i].skinCode;
                    mg_g.GetInst.playerList[i].piIndex = k;
                    k++;
                }
            }
        }
        // Only the slots that were assigned are shown, and everything from the count onward is
        // hidden below, so leftovers from a larger earlier roster disappear.
        for (int i = 0; i < j; i++) {
            if (!aObj[i].GetActive()) { aObj[i].SetActive(true); }
        }
        for (int i = 0; i < k; i++) {
            if (!eObj[i].GetActive()) { eObj[i].SetActive(true); }
        }
        for (int i = j; i < aObj.GetLength(0); i++) {
            aObj[i].SetActive(false);
        }
        for (int i = k; i < eObj.GetLength(0); i++) {
            eObj[i].SetActive(false);
        }
    }
    public void Btn_open_detail_pi() {
        // The panel is filled before it is shown, so opening it never shows stale rows.
        if (piObj[0].GetActive() != true) { view_detail_pi(); piObj[0].SetActive(true); } else { piObj[0].SetActive(false); }
    }
    public void view_detail_pi() {
        if (mg_g.GetInst.p_ctr == null) { return; }
        int a = 0;
        int b = 0;
        // The gold offset is the network time elapsed since stTemp, times the mg_b d_float factor,
        // plus 700. For example, 100 s elapsed with a factor of 1.5 gives 850, and a player with
        // gData 300 then shows 1150.
        float gameTime = Convert.ToSingle(PhotonNetwork.time - mg_g.GetInst.stTemp) * mg_b.GetInst.d_float(mg_g.GetInst.sgValue);
        gameTime = gameTime + 700f;
        for (int i = 0; i < mg_g.GetInst.playerList.Count; i++) {
            if (mg_g.GetInst.playerList[i] != null) {
                if (mg_g.GetInst.playerList[i].team == mg_g.GetInst.p_ctr.team) {
                    //내 팀
                    //이름
                    pi_list_a[a].bLabel[0].text = mg_g.GetInst.playerList[i].mg_bar.label[1].text + " " + mg_g.GetInst.playerList[i].objectName;
                    // Only the local player's row is cyan, and only it fills the skill panel.
                    // sSprite gets "s_<index>_p" and "_0" to "_3", and each sLabel gets the
                    // matching sList intro, so sList needs at least as many entries as sLabel.
                    if (mg_g.GetInst.playerList[i] == mg_g.GetInst.p_ctr) {
                        pi_list_a[a].bLabel[0].color = Color.cyan;
                        //자신일때 스텟정보
                        int champIndex = mg_b.GetInst.d_int(mg_g.GetInst.playerList[i].objectIndex);
                        sSprite[0].spriteName = "s_" + champIndex + "_p";
                        sSprite[1].spriteName = "s_" + champIndex + "_0";
                        sSprite[2].spriteName = "s_" + champIndex + "_1";
                        sSprite[3].spriteName = "s_" + champIndex + "_2";
                        sSprite[4].spriteName = "s_" + champIndex + "_3";
                        for (int j = 0; j < sLabel.GetLength(0); j++) {
                            sLabel[j].text = mg_b.GetInst.d_str(mg_ps.GetInst.ps[champIndex].sList[j].sIntro);
                        }
                    } else {
                        pi_list_a[a].bLabel[0].color = Color.white;
                    }
                    //킬, 데스, 어시
                    pi_list_a[a].bLabel[1].text = mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].p_sta.scStore[0]) + "/" + mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].p_sta.scStore[1]) + "/" + mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].p_sta.scStore[2]);
                    //레벨
                    pi_list_a[a].bLabel[2].text = mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].p_sta.cStore);
                    //골드
                    pi_list_a[a].bLabel[3].text = (gameTime + mg_g.GetInst.playerList[i].p_sta.gData).ToString("#0");
                    //캐릭터 초상화, 주문 이미지
                    pi_list_a[a].bSprite[0].spriteName = mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].objectIndex)+"_"+ mg_g.GetInst.playerList[i].skinCode;
                    pi_list_a[a].bSprite[1].spriteName = mg_g.GetInst.playerList[i].spell_1;
                    pi_list_a[a].bSprite[2].spriteName = mg_g.GetInst.playerList[i].spell_2;
                    //아이템 이미지
                    for (int j = 0; j < pi_list_a[a].iSprite.GetLength(0); j++) {
                        string stemp = mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].p_sta.ivList[j].code);
                        // An empty decoded item code falls back to the sprite name "0". ivList
                        // must have at least as many entries as iSprite.
                        if (stemp.Length == 0) { stemp = "0"; }
                        pi_list_a[a].iSprite[j].spriteName = stemp;
                    }
                    //모두 보여주고,리스트 활성화
                    pi_list_a[a].gameObject.SetActive(true);
                    // The a and b counters track how many rows each side used, which sets where
                    // the hiding loops below begin.
                    a++;
                } else if (mg_g.GetInst.playerList[i].team != mg_g.GetInst.p_ctr.team) {
                    //비팀
                    //이름
                    pi_list_e[b].bLabel[0].text = mg_g.GetInst.playerList[i].mg_bar.label[1].text + " " + mg_g.GetInst.playerList[i].objectName;
                    //킬, 데스, 어시
                    pi_list_e[b].bLabel[1].text = mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].p_sta.scStore[0]) + "/" + mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].p_sta.scStore[1]) + "/" + mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].p_sta.scStore[2]);
                    //레벨
                    pi_list_e[b].bLabel[2].text = mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].p_sta.cStore);
                    //골드
                    pi_list_e[b].bLabel[3].text = (gameTime + mg_g.GetInst.playerList[i].p_sta.gData).ToString("#0");
                    //캐릭터 초상화, 주문 이미지
                    pi_list_e[b].bSprite[0].spriteName = mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].objectIndex) + "_" + mg_g.GetInst.playerList[i].skinCode;
                    pi_list_e[b].bSprite[1].spriteName = mg_g.GetInst.playerList[i].spell_1;
                    pi_list_e[b].bSprite[2].spriteName = mg_g.GetInst.playerList[i].spell_2;
                    //아이템 이미지
                    for (int j = 0; j < pi_list_e[b].iSprite.GetLength(0); j++) {
                        string stemp = mg_b.GetInst.d_str(mg_g.GetInst.playerList[i].p_sta.ivList[j].code);
                        if (stemp.Length == 0) { stemp = "0"; }
                        pi_list_e[b].iSprite[j].spriteName = stemp;
                    }
                    //모두 보여주고,리스트 활성화
                    pi_list_e[b].gameObject.SetActive(true);
                    b++;
                }
            }
        }
        //안보여줘도 될 것들은 안보여주기
        for (int i = a; i < pi_list_a.GetLength(0); i++) {
            // Unused rows have their name cleared as well as being hidden.
            pi_list_a[i].bLabel[0].text = string.Empty; pi_list_a[i].gameObject.SetActive(false);
        }
        for (int i = b; i < pi_list_e.GetLength(0); i++) {
            pi_list_e[i].bLabel[0].text = string.Empty; pi_list_e[i].gameObject.SetActive(false);
        }
    }
    public void Btn_close_detail_pi() {
        piObj[0].SetActive(false);
    }
}
/// <summary>
/// A detail row. bLabel holds name, K/D/A, level and gold; bSprite holds portrait and two spells;
/// iSprite holds items. dObj is hidden in mg_pi.Start.
/// </summary>
public class mg_pi_list : MonoBehaviour {
    public UILabel[] bLabel;
    public UISprite[] bSprite;
    public UISprite[] iSprite;
    public GameObject dObj;
    public UILabel[] dLabel;
    public UIProgressBar[] dBar;
}
