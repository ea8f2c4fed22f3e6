/*
 * Logs whenever an OniTweenComlete message, such as a tween's oncomplete callback, arrives.
 */
using UnityEngine;

public class Callback : MonoBehaviour {
	
	void OniTweenComlete()
	{
		Debug.Log( "Callback.OniTweenComlete" );
	}
}
