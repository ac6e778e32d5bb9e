/*
 * Every enable schedules poolOff with a five-second delay and 36.
 */
using UnityEngine;

public class pb_5_3_1 : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 5f, 36));
    }
}
