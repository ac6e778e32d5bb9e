/*
 * Deactivates its own object three seconds after each enable.
 */
using UnityEngine;
using System.Collections;

public class ps_6_1 : MonoBehaviour {
    void OnEnable() { StartCoroutine(objOff()); }

    IEnumerator objOff() {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }
}
