/*
 * Runs a pooled effect with a box collider and two child objects. After 4 seconds the collider and
 * both objects are turned off, shortly before the 4.5-second pool call. Once startsw is set, the
 * visual and the collider center slide together toward local z = 2. OnDisable restores positions
 * and re-enables the collider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class pb_10_1 : MonoBehaviour {
    public int UID;
    public Transform tf;
    public teamType team;
    public p_ctr owner = null;
    public p_10 owner_p_10 = null;
    public BoxCollider collTemp;
    public Transform cObj;
    public GameObject[] obj;
    public bool startsw = false;

    void OnEnable() {
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 4.5f, 61));
        StartCoroutine(collOff());
        obj[0].SetActive(true);
        obj[1].SetActive(true);
    }

    void OnDisable() {
        UID = 0;
        owner = null;
        owner_p_10 = null;
        collTemp.enabled = true;
        startsw = false;
        cObj.localPosition = Vector3.zero;
        collTemp.center = Vector3.zero;
    }

    IEnumerator collOff() {
        yield return new WaitForSeconds(4f);
        collTemp.enabled = false;
        obj[0].SetActive(false);
        obj[1].SetActive(false);
    }


    void Update() {
        if(startsw == false) { return; }
        // Both values use the same target and rate, so the visible part and the hit box stay
        // aligned while they ease forward.
        cObj.localPosition = Vector3.Slerp(cObj.localPosition, new Vector3(0, 0, 2), Time.deltaTime * 5);
        collTemp.center = Vector3.Slerp(collTemp.center, new Vector3(0, 0, 2), Time.deltaTime * 5);
    }
}
