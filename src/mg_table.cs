using UnityEngine;
using System.Collections.Generic;

public class mg_table : MonoBehaviour
{
    public static mg_table GetInst = null;

    [System.Serializable]
    public class runeData
    {
        public string code;         // 인코딩된 룬 코드
        public string name;         // 인코딩된 이름
        public string[] info;       // 스탯별 인코딩된 수치 (mg_g.sInfoName 순서, 없으면 "")
    }
    public List<runeData> runeInfo = new List<runeData>();

    void Awake()
    {
        GetInst = this;
    }
}
