/*
 * Samples bush overlap in cycles: bsCheckFunc clears bsCode and enables collTemp for 0.05 seconds
 * so OnTriggerEnter can record a touched Bush's parent name, then copies it into p_ctr. For
 * mg_g.GetInst.p_ctr the result goes to bushState; for other p_ctr it drives hideFunc. Sampling
 * runs only while bar[0].value is above zero, else it rechecks every 5 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class bsCheck : MonoBehaviour
{
    public p_ctr p_ctr;
    public CapsuleCollider collTemp;
    public string bsCode = string.Empty;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Bush"))
        {
            // If several bushes are entered in one window, the last one wins.
            bsCode = coll.transform.parent.gameObject.name;
        }
    }

    void Start()
    {
        StartCoroutine(bsCheckFunc());
    }

    IEnumerator bsCheckFunc()
    {
        //잠시 기다려주기
        while (mg_g.GetInst.p_ctr == null)
            yield return new WaitForSeconds(2);

        while (true)
        {
            if (p_ctr.mg_bar.bar[0].value > 0)
            {
                // Cleared first so that an empty string after the wait means no bush was entered.
                bsCode = string.Empty;
                collTemp.enabled = true;
                yield return new WaitForSeconds(0.05f);
                p_ctr.bsCode = bsCode;
                
                if (p_ctr == mg_g.GetInst.p_ctr)
                {
                    if (bsCode.Length == 0)
                    {
                        mg_g.GetInst.bushState(false);
                    }
                    else
                    {
                        mg_g.GetInst.bushState(true);
                    }
                }
                else
                {
                    if (bsCode.Length == 0)
                    {
                        // With no bush, hiding needs fowStateTemp true and hideLock2 at zero.
                        p_ctr.hideFunc(p_ctr.fowStateTemp && p_ctr.hideLock2 == 0);
                    }
                    else
                    {
                        p_ctr.hideFunc(true);
                    }
                }

                collTemp.enabled = false;
                yield return new WaitForSeconds(0.05f);
            }
            else
                yield return new WaitForSeconds(5);
        }
    }    
}
