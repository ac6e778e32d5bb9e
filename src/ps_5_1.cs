/*
 * For the controlling player only, each enable shows bObj for 0.1 seconds after a 0.75-second
 * wait. bObj starts hidden on enable and is hidden again on disable.
 */
using UnityEngine;
using System.Collections;

public class ps_5_1 : MonoBehaviour
{
    public GameObject bObj;
    public p_ctr p_ctr;

    private void OnEnable()
    {
        bObj.SetActive(false);
        if (p_ctr.control)
        {
            StartCoroutine(bObjOn());
        }
    }

    private void OnDisable()
    {
        bObj.SetActive(false);
    }

    IEnumerator bObjOn()
    {
        yield return new WaitForSeconds(0.75f);
        bObj.SetActive(true);
        StartCoroutine(bObjOff());
    }

    IEnumerator bObjOff()
    {
        yield return new WaitForSeconds(0.1f);
        bObj.SetActive(false);
    }
}
