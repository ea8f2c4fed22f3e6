/*
 * Draws four stacked buttons that start tweens on the assigned camera and object. Three of them
 * name OniTweenComlete as the completion callback, which iTween sends to the tweened object by
 * default, so a matching method there, such as Callback's, logs it.
 */
using UnityEngine;
using System.Collections;

public class Demo1 : MonoBehaviour {

    public GameObject targetCamera = null;
    public GameObject targetObject = null;
	
	void OnGUI()
	{
        if( GUI.Button( new Rect(0, 0, 200, 50), "Shake Camera" ) )
        {
            Hashtable args = new Hashtable();
            args.Add( "x", 0.2f );
            args.Add( "y", 0.2f );
            args.Add( "time", 0.3f );
            args.Add( "oncomplete", "OniTweenComlete" );
            iTween.ShakePosition( targetCamera, args );
        }

        if( GUI.Button( new Rect(0, 60, 200, 50), "Move Object" ) )
        {
            Hashtable args = new Hashtable();
            // MoveAdd offsets by one unit on x from the current position, so each press moves the
            // object further.
            args.Add( "x", 1.0f );
            args.Add( "oncomplete", "OniTweenComlete" );
            iTween.MoveAdd( targetObject, args );
        }

        if( GUI.Button( new Rect(0, 120, 200, 50), "Call Shake Object" ) )
        {
            iTweenEvent.GetEvent( targetObject, "Shake" ).Play();
        }

        if( GUI.Button( new Rect(0, 180, 200, 50), "Move Path Object" ) )
        {
            Hashtable args = new Hashtable();
            args.Add( "path", iTweenPath.GetPath( "New Path 1" ) );
            // False skips the automatic move to the path's first point.
            args.Add( "movetopath", false );
            args.Add( "time", 3.0f );
            args.Add( "oncomplete", "OniTweenComlete" );
            iTween.MoveTo( targetObject, args );
        }
	}
	
	/// <summary>
	/// Runs only if this component is on the tweened object, since oncomplete is sent there by
	/// default.
	/// </summary>
	void OniTweenComlete()
	{
		Debug.Log( "Demo1.OniTweenComlete" );
	}
}
