// Stand-in for NGUI's UIInput: keeps the typed text in value.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
}
