/*
 * Drops a laser piece toward the tf point and, once it reaches world height 0, reports the hit
 * over Photon from the controlling client. OnEnable starts the pooled lifetime coroutine, and
 * OnDisable resets the pieces for reuse.
 */
using UnityEngine;

// 레이저
public class pb_8_0 : MonoBehaviour
{
    public int UID;
    public Transform tf;
    public Transform[] obj;  // 0 laser_0 횡격막, 1 Priedes_fx_L_attack_002 레이저, 2 laser_0_1 느낌표
    public p_ctr owner;
    public p_8 owner_p_8;
    public p_ctr target;  // 타겟

    void OnEnable()
    {
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 2.5f, 53));
    }
    void OnDisable()
    {
        UID = 0;
        owner = null;
        owner_p_8 = null;
        target = null;
        obj[0].localPosition = new Vector3(0,10,0);
        obj[0].gameObject.SetActive(false);
        obj[1].gameObject.SetActive(false);
        obj[2].gameObject.SetActive(true);
    }

    void Update()
    {
        // Movement runs only while obj[0] is active, and switching it off on impact makes the hit
        // fire once.
        if(obj[0].gameObject.GetActive())
        {
            obj[0].LookAt(tf.position);
            obj[0].Translate(Vector3.forward * 15 * Time.deltaTime);
            if(obj[0].position.y <= 0) 
            {
                obj[0].gameObject.SetActive(false);
                hitFunc();
            }
        }
    }

    void hitFunc()
    {
        if(owner.control)
        {
            // Only the client where owner.control is true sends, so a single broadcast carries the
            // UID and impact point to everyone.
            owner.photonView.RPC("Sends_0_hit", PhotonTargets.All, UID, tf.position);
        }
    }
}
