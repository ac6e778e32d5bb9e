/*
 * Holds the logged-in player's account data as strings in a singleton that survives scene loads.
 * The sync methods post the stored id and encoded password to a URL chosen by index and mark that
 * index in mg_url's csw flags. The func_rs handlers, numbered like those indices, take JSON
 * replies, overwrite the matching fields and refresh the profile or store screen when one exists.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class ui : MonoBehaviour
{
    public static ui GetInst = null;

    [System.Serializable]
    public class skinData
    {
        public string code;
    }
    [System.Serializable]
    public class runeData
    {
        public string code;
        public string count;
    }

    public AudioSource audioTemp;                                                   // 로그인 BGM

    public string[] info = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };  // 0 : 아이디, 1 : 비밀번호 (인코딩), 2 : 닉네임, 3 : 국가
    public string[] xinfo = new string[] { string.Empty };                          // 0 : 경험치
    public string[] cinfo = new string[] { string.Empty, string.Empty };            // 0 : 골드, 1 : 루비
    public string[] sinfo = new string[] { string.Empty, string.Empty };            // 0 : 승, 1 : 패
    public List<string> x_t = new List<string>();                                   // 레벨별 경험치 (인코딩)
    public string[] runeStatList;                                                   // 룬 스탯 합계 (mg_g.sInfoName 순서)
    public List<runeData> runeInven = new List<runeData>();
    public List<skinData> skinList = new List<skinData>();

    void Awake()
    {
        GetInst = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Returns the highest index, among all but the last x_t entry, whose decoded threshold is at
    /// or below the decoded value; with thresholds 0, 100, 250, 500, a value of 120 gives 1 and 600
    /// gives 2, and a value below all thresholds gives 0.
    /// </summary>
    public int cur_x_t(string value)
    {
        float f = mg_b.GetInst.d_float(value);
        int n = 0;
        for (int i = 0; i < x_t.Count - 1; i++)
        {
            if (f >= mg_b.GetInst.d_float(x_t[i])) n = i;
        }
        return n;
    }

    public void sync_gold() { sync(0); }
    public void sync_skin() { sync(1); }
    public void sync_rune_inven() { sync(2); }
    public void sync_exp() { sync(3); }
    public void sync_score() { sync(7); }

    void sync(int index)
    {
        // While csw[index] is true, repeat calls send nothing.
        if (mg_url.GetInst.csw[index]) return;

        Dictionary<string, string> hash = new Dictionary<string, string>();
        hash.Add("i1", info[0]);
        hash.Add("i2", info[1]);

        mg_url.GetInst.helper.send(index, mg_url.GetInst.baseURL + mg_url.GetInst.urlList[index], hash);
        mg_url.GetInst.csw[index] = true;
    }

    void profile()
    {
        if (mg_profile.GetInst != null) mg_profile.GetInst.profile_update();
    }

    public void func_rs0(int index, JsonData json)
    {
        if (mg_b.GetInst.jsonCheck(index, json)) return;

        // The first row holds gold then ruby, kept as strings.
        cinfo[0] = json[0][0].ToString();
        cinfo[1] = json[0][1].ToString();
        profile();
    }

    public void func_rs1(int index, JsonData json)
    {
        // Only a null reply goes to jsonCheck; any other reply replaces the list, so an empty
        // array empties it.
        if (json == null) { mg_b.GetInst.jsonCheck(index, json); return; }

        skinList.Clear();
        for (int i = 0; i < json.Count; i++)
        {
            skinData s = new skinData();
            s.code = json[i][0].ToString();
            skinList.Add(s);
        }
        // The store screen is refreshed only when it exists.
        if (mg_store.GetInst != null) mg_store.GetInst.store_skin_update();
    }

    public void func_rs2(int index, JsonData json)
    {
        if (json == null) { mg_b.GetInst.jsonCheck(index, json); return; }

        // The inventory is rebuilt rather than merged; each row gives code then count.
        runeInven.Clear();
        for (int i = 0; i < json.Count; i++)
        {
            runeData r = new runeData();
            r.code = json[i][0].ToString();
            r.count = json[i][1].ToString();
            runeInven.Add(r);
        }
    }

    public void func_rs3(int index, JsonData json)
    {
        if (mg_b.GetInst.jsonCheck(index, json)) return;

        xinfo[0] = json[0][0].ToString();
        profile();
    }

    public void func_rs7(int index, JsonData json)
    {
        if (mg_b.GetInst.jsonCheck(index, json)) return;

        // The first row holds wins then losses.
        sinfo[0] = json[0][0].ToString();
        sinfo[1] = json[0][1].ToString();
        profile();
    }
}
