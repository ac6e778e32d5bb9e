/*
 * Follows a target at height 0 and returns to the pool when stackTime passes or when the target's
 * first bar drops to zero. Each enable restarts the TweenColor from its beginning. setInit picks a
 * facing from dirIndex and sets the expiry.
 */
using UnityEngine;
using Holoville.HOTween;

public class pb_5_p : MonoBehaviour
{
    public int UID;
    public Transform tf;
    public p_ctr owner;
    public p_5 owner_p_5;
    public p_ctr target;
    public int dirIndex = -1;
    public double stackTime;
    public TweenColor TC;

    private void OnEnable()
    {
        TC.ResetToBeginning();
        TC.ResetToBeginning();
        TC.enabled = true;
    }

    void Update()
    {
        if (PhotonNetwork.room == null) { return; }
        if (target != null)
        {
            tf.position = new Vector3(target.tf.position.x, 0, target.tf.position.z);
        }

        if (PhotonNetwork.time >= stackTime || (target != null && target.mg_bar.bar[0].value <= 0))
        {
            StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0, 37));
        }
    }

    public void setInit(double time, int dir)
    {
        dirIndex = dir;
        // Indices 0 to 3 map to yaw 180, 0, 90 and 270 degrees, all tilted 90 degrees on X. Any
        // other value keeps the current rotation but is still stored in dirIndex.
        if (dirIndex == 0)
        {
            tf.rotation = Quaternion.Euler(90f, 180f, 0f);
        }
        else if (dirIndex == 1)
        {
            tf.rotation = Quaternion.Euler(90f, 0f, 0f);
        }
        else if (dirIndex == 2)
        {
            tf.rotation = Quaternion.Euler(90f, 90f, 0f);
        }
        else if (dirIndex == 3)
        {
            tf.rotation = Quaternion.Euler(90f, 270f, 0);
        }
        stackTime = time;
    }

    public void offObj()
    {
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0, 37));
    }
}
