/*
 * Moves every object in objList along one shared arc from sunrise to sunset over journeyTime
 * seconds, counted from startTime. OnDisable returns them to the local origin.
 */
using UnityEngine;

public class pb_8_1 : MonoBehaviour
{
    // 우주 토네이도
    
    public Transform[] objList;
    public Transform desObj;

    public Vector3 sunrise;
    public Vector3 sunset;
    public float startTime;

    [HideInInspector] public float journeyTime = 1.0F;
    [HideInInspector] public float centerValue = 0.5F; // 시작지점과 끝지점 중간점. 높이조절
    [HideInInspector] public float hValue = 1.0F; // 중간점 높낮이

    
    void OnDisable()
    {
        for(int i=0;i<objList.GetLength(0);i++)
        {
            objList[i].localPosition = Vector3.zero;
        }
    }

    void Update()
    {
        Vector3 center = (sunrise + sunset) * centerValue;
        // Lowering the center bends the path: sunrise (0,0,0) and sunset (4,0,0) give center
        // (2,-1,0) and offsets (-2,1,0) and (2,1,0), so the slerp bulges upward through
        // (2,1.24,0).
        center -= new Vector3(0, hValue, 0);

        Vector3 riseRelCenter = sunrise - center;
        Vector3 setRelCenter = sunset - center;

        float fracComplete = (Time.time - startTime) / journeyTime;
        // Vector3.Slerp clamps fracComplete to 0..1, so the objects stay at sunset once
        // journeyTime has passed.
        Vector3 q = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);

        for(int i=0;i<objList.GetLength(0);i++)
        {
            objList[i].localPosition = q;
            objList[i].localPosition += center;
        }
    }
}
