using UnityEngine;

// 유닛 머리 위 바(체력, 마나, 게이지, 보호막, 경험치)
public class mg_bar : MonoBehaviour {
	public UIProgressBar[] bar;
	public UISprite[] barSprite;
	public UISprite bodySprite;
	public UILabel[] label;
	public UIFollowTarget follow;
	public Transform target;
}
