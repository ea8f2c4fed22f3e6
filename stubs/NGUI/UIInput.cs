// Stand-in for NGUI's UIInput (NGUI is absent here): the label it types into and its default text; no keyboard.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string defaultText = "";
}
