// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite): plain components keeping colour, alpha, size, text and sprite name.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int height = 100;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public bool multiLine = true;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}
