/*
 * Each frame, places every objList transform on an arc from sunrise to sunset around a lowered
 * center; disabling the component returns them to local zero.
 */
using UnityEngine;

public class pb_6_0 : MonoBehaviour {
    public Transform[] objList;
    public Transform desObj;
    public Vector3 sunrise;
    public Vector3 sunset;
    public float startTime;
    public float journeyTime = 1.0f;
    public float centerValue = .5f;
    public float hValue = 1;

    void OnDisable() {
        for (int i = 0; i < objList.GetLength(0); i++) {
            objList[i].localPosition = Vector3.zero;
        }
    }

    void Update() {
        // With centerValue .5, sunrise (0,0,0) and sunset (2,0,0) give center (1,-1,0) after the
        // drop by hValue.
        Vector3 centerPoint = ((sunrise + sunset) * centerValue);
        centerPoint -= new Vector3(0, hValue, 0);
        Vector3 riseRelCenter = sunrise - centerPoint;
        Vector3 setRelCenter = sunset - centerPoint;

        // Progress runs from 0 to 1 over journeyTime seconds; Slerp clamps it, so objects stay at
        // sunset afterward.
        float fracComplete = (Time.time - startTime) / journeyTime;
        Vector3 lerp =  Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
        for (int i = 0; i < objList.GetLength(0); i++) {
            objList[i].localPosition = lerp;
            objList[i].localPosition += centerPoint;
        } 
    }
}
