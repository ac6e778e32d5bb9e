using UnityEngine;
using LitJson;

/// <summary>
/// 출석이벤트 리스트
/// </summary>
public class attend_list : MonoBehaviour {

    public UILabel[] label;
    public UISprite[] sprite;
    
}
