/*
 * Gives the local player a timed reward when a matching jungle object is passed to checkJungle.
 * The reward is two buff RPCs sent to every client, plus a pooled effect attached to the player
 * and returned to its pool after 120 seconds. Awake stores the instance in GetInst, and
 * checkJungle depends on the mg_g and jzen singletons being ready.
 */
using UnityEngine;
using System;

public class mg_jg : Photon.MonoBehaviour {
    public static mg_jg GetInst = null;

    void Awake() { GetInst = this; }
    public void checkJungle(p_ctr value) {
        //공허 작은물고기
        if (value == jzen.GetInst.jObjList[10] || value == jzen.GetInst.jObjList[15]) {
            // The two branches differ only in their jObjList slots, buff arguments and pool slot
            // (81 or 82), and both run on the local player mg_g.GetInst.p_ctr.
            mg_g.GetInst.p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 28, 120f, 25f + 0, PhotonNetwork.time, 8); //Critical_S
            mg_g.GetInst.p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 29, 120f, 10f + 0, PhotonNetwork.time, 9); //Def_R
            GameObject lay12 = mg_g.GetInst.sObjPool[81].poolTemp.NewItem(mg_g.GetInst.sObjList[81]);
            lay12.transform.parent = mg_g.GetInst.p_ctr.tf;
            lay12.transform.localPosition = Vector3.zero;
            StartCoroutine(mg_g.GetInst.poolOff(lay12, 120f, 81));
        //불타는돌(My)
        } else if (value == jzen.GetInst.jObjList[1] || value == jzen.GetInst.jObjList[19]) {
            // The buff values grow with level, starting from one less than cLvFunc(). At level 1
            // they are 12 and 22; at level 3 they are 12 + 3.3 = 15.3 and 22 + 4.54 = 26.54.
            mg_g.GetInst.p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 30, 120f, 12f + (1.65f * Convert.ToSingle(mg_g.GetInst.p_ctr.p_sta.cLvFunc()-1)), PhotonNetwork.time, 2);
            mg_g.GetInst.p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 31, 120f, 22f + (2.27f * Convert.ToSingle(mg_g.GetInst.p_ctr.p_sta.cLvFunc()-1)), PhotonNetwork.time, 3);
            GameObject lay12 = mg_g.GetInst.sObjPool[82].poolTemp.NewItem(mg_g.GetInst.sObjList[82]);
            lay12.transform.parent = mg_g.GetInst.p_ctr.tf;
            lay12.transform.localPosition = Vector3.zero;
            StartCoroutine(mg_g.GetInst.poolOff(lay12, 120f, 82));
        }
    }
}
