/*
 * Follows a target at height 0 and returns to the pool when stackTime passes or when the target's
 * first bar reaches zero. When the target's bar hits zero, the controlling owner first sends
 * Sends_3_1 with this position to all clients if any stack object is inactive. setInit reactivates
 * the stack objects and sets the expiry.
 */
using UnityEngine;

public class pb_5_3 : MonoBehaviour
{
    public int UID;
    public Transform tf;
    public p_ctr owner;
    public p_5 owner_p_5;
    public p_ctr target;
    public GameObject[] stackObj;
    public double stackTime;

    void Update()
    {
        if (PhotonNetwork.room == null) { return; }
        if (target!=null) {
            // Y is forced to 0, so the object sits at ground level whatever the target's height.
            tf.position =new Vector3(target.tf.position.x,0, target.tf.position.z);
        }        
        if (PhotonNetwork.time >= stackTime) {
            StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0, 35));
        }

        if (target!= null && target.mg_bar.bar[0].value<=0) {
            if (owner.control)
            {
                bool end = false;
                // Any stack object that is already inactive sets end. If all of them are still
                // active, no RPC is sent.
                for (int i = 0; i < stackObj.GetLength(0); i++)
                {
                    if (stackObj[i].GetActive() == false) {
                        end=true;
                    }
                }
                if (end) {
                    owner_p_5.photonView.RPC("Sends_3_1", PhotonTargets.All, tf.position);
                }
            }

            offObj();
        }
    }

    public void setInit(double time) {
        for (int i = 0; i < stackObj.GetLength(0); i++) {
            stackObj[i].SetActive(true);
        }
        stackTime = time;
    }

    public void offObj() {
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0, 35));
    }
}
