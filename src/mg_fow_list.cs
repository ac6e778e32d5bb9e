/*
 * Decides whether this unit is hidden by fog of war from the objects that enter its trigger. Each
 * OnTriggerEnter restarts a 0.1 s collCheck coroutine and queues the contact, so contacts that
 * arrive close together are judged in one pass. collCheck then tests each queued contact for a
 * blocking wall, writes p_ctr.fowState and clears the queue. Start copies tf from p_ctr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Photon;

public class mg_fow_list : Photon.MonoBehaviour
{
    public int layerMask;
    public p_ctr p_ctr;
    RaycastHit[] hit;
    RaycastHit hit2;

    public Transform tf;

    IEnumerator collCheckCoroutine;

    public List<Transform> collObj = new List<Transform>();

    void OnTriggerEnter(Collider coll)
    {
        if(p_ctr != null && p_ctr.objectType == objectType.Cp)
        {
            if (collCheckCoroutine != null) StopCoroutine(collCheckCoroutine);
            collCheckCoroutine = collCheck();
            StartCoroutine(collCheckCoroutine);

            collObj.Add(coll.transform);
        }
    }

    void Start()
    {
        tf = p_ctr.tf;
    }

    IEnumerator collCheck()
    {
        yield return new WaitForSeconds(0.1f);

        // Starts hidden; one contact that is not blocked by a wall and passes the team rule is
        // enough to set it false.
        bool fowStateTemp = true;

        // 장애물 체크

        if (collObj.Count > 0)
        {
            for (int i = 0; i < collObj.Count; i++)
            {
                bool wCheck = false;

                // The ray runs from the contact toward this unit and is limited to their distance,
                // so only layer-13 Walls lying between the two block.
                if (Physics.Raycast(collObj[i].position, (tf.position - collObj[i].position), out hit2, Vector3.Distance(tf.position, collObj[i].position), 1 << 13))
                {
                    if (hit2.collider.CompareTag("Wall"))
                    {
                        wCheck = true;
                    }
                }

                if (!wCheck)
                {
                    if (p_ctr.team == teamType.Mob)
                    {
                        // A Mob unit is revealed only by a "b" contact while the local player is
                        // Blue, or by an "r" contact while it is Red.
                        if ((collObj[i].name.Equals("b") && mg_g.GetInst.p_ctr.team == teamType.Blue) || (collObj[i].name.Equals("r") && mg_g.GetInst.p_ctr.team == teamType.Red))
                        {
                            fowStateTemp = false;
                        }
                    }
                    else
                    {
                        fowStateTemp = false;
                    }
                }
            }
        }

        p_ctr.fowState = fowStateTemp;

        collObj.Clear();

    }
}
