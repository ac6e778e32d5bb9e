/*
 * Each time the object is enabled, plays audioTemp from the start for four seconds, then stops it
 * and passes the object to mg_g's poolOff coroutine.
 */
using UnityEngine;
using System.Collections;

public class pb_6_3_1 : MonoBehaviour {
    public AudioSource audioTemp;

    void OnEnable() {
        StartCoroutine(objOff());
    }

    IEnumerator objOff() {
        audioTemp.time = 0;
        audioTemp.Play();
        yield return new WaitForSeconds(4f);
        audioTemp.Stop();
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 5f, 51));
    }
}
