/*
 * Deactivates its own object one and a half seconds after every enable.
 */
using UnityEngine;
using System.Collections;

public class ps_6_2 : MonoBehaviour {
    void OnEnable() { StartCoroutine(objOff()); }

    IEnumerator objOff() {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
}
