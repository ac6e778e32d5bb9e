/*
 * Posts form requests in coroutines and routes each JSON reply to the manager handler that matches
 * the request index, clearing that index's busy flag in csw just before the handler runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class mg_url : MonoBehaviour
{
    public static mg_url GetInst = null;

    /// <summary>
    /// One flag per request index, cleared in request when the reply for that index arrives.
    /// </summary>
    public bool[] csw = new bool[26];
    public string baseURL = string.Empty;
    public string[] urlList = new string[26] { "sync_gold", "sync_skin", "sync_rune_inven", "sync_exp", "register", "login", "notice", "sync_score", "result",
        "", "", "", "", "", "ranking", "skin_list", "skin_buy", "", "attend_list", "attend", "rune_list", "rune_buy", "", "rune_page", "rune_equip", "game_check" };
    public urlHelper helper = new urlHelper();

    void Awake()
    {
        GetInst = this;
    }

    public class urlHelper
    {
        public void send(int index, string url, Dictionary<string, string> data)
        {
            // Starts the coroutine on the static mg_url instance, so that component's Awake must
            // already have run.
            GetInst.StartCoroutine(GetInst.request(index, url, data));
        }
    }

    IEnumerator request(int index, string url, Dictionary<string, string> data)
    {
        // A null data dictionary sends an empty form.
        WWWForm form = new WWWForm();
        if (data != null)
        {
            foreach (KeyValuePair<string, string> kv in data) form.AddField(kv.Key, kv.Value);
        }
        WWW www = new WWW(url, form);
        yield return www;

        JsonData json = null;
        // json stays null on a network error or a reply that is not valid JSON, since the parse
        // exception is swallowed; handlers then receive null.
        if (string.IsNullOrEmpty(www.error))
        {
            try { json = JsonMapper.ToObject(www.text); } catch (Exception) { }
        }

        csw[index] = false;

        // Indices with no case, such as 9 to 13, 17, 22 and 25, only clear their flag.
        switch (index)
        {
            case 0: ui.GetInst.func_rs0(index, json); break;
            case 1: ui.GetInst.func_rs1(index, json); break;
            case 2: ui.GetInst.func_rs2(index, json); break;
            case 3: ui.GetInst.func_rs3(index, json); break;
            case 4: lg.GetInst.func_rs0(index, json); break;
            case 5: lg.GetInst.func_rs1(index, json); break;
            case 6: mg_notice.GetInst.func_rs(index, json); break;
            case 7: ui.GetInst.func_rs7(index, json); break;
            case 8: mg_rs.GetInst.func_rs(index, json); break;
            case 14: mg_ranking.GetInst.func_rs0(index, json); break;
            case 15: mg_store.GetInst.func_rs0(index, json); break;
            case 16: mg_store.GetInst.func_rs1(index, json); break;
            case 18: mg_attend.GetInst.func_rs0(index, json); break;
            case 19: mg_attend.GetInst.func_rs1(index, json); break;
            case 20: mg_store.GetInst.func_rs2(index, json); break;
            case 21: mg_store.GetInst.func_rs3(index, json); break;
            case 23: mg_rune.GetInst.func_rs0(index, json); break;
            case 24: mg_rune.GetInst.func_rs1(index, json); break;
        }
    }
}
