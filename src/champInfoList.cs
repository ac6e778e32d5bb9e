using UnityEngine;

/// <summary>
/// 챔피언 정보 리스트
/// </summary>
public class champInfoList : MonoBehaviour {

    public UISprite[] sprite;

    public void infoView()
    {
        mg_champInfo.GetInst.setInfo(this.name);
    }
}
