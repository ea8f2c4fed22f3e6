/*
 * Drives a native busy indicator on Android through static Java calls. The instance getter creates
 * one object on first use and initializes the Java side with an image size scaled to screen width.
 * Show and Hide then forward to Java, optionally with a delay in milliseconds.
 */
using UnityEngine;

public class BusyIcon {
	
	private static readonly string IMAGE_NAME = "busy";
	
	private static readonly int BASE_SCREEN_WIDTH = 1920;
	private static readonly int IMAGE_WIDTH = 300;
	private static readonly int IMAGE_HEIGHT = 300;
	
	private static BusyIcon _instance;
	
	public static BusyIcon instance{
		
		get {
			
			if( _instance == null ){
				
				_instance = new BusyIcon();
				_instance.OnInstance();
			}
			
			return _instance;
		}
	}
	
	private static BusyIcon NewInstance(){
		
		BusyIcon instance = new BusyIcon();
		instance.OnInstance();
		
		return instance;
	}
	
	private AndroidJavaClass _class;
	
	/// <summary>
	/// Empty body; calling it through instance forces creation and initialization.
	/// </summary>
	public void Alive(){ }
	
	protected void OnInstance() {
		
		_class = new AndroidJavaClass( "com.Ralrivia.BusyIcon.Manager" );
		
		// Width scales with the screen relative to 1920, and height keeps the square ratio. A
		// 1080-wide screen gives 300 × 0.5625 = 168.75, truncated to 168 for both sides.
		int width = (int)( IMAGE_WIDTH * ( Screen.width / (float)BASE_SCREEN_WIDTH ) );
		int height = (int)( width * ( (float)IMAGE_HEIGHT / IMAGE_WIDTH ) );
		_class.CallStatic( "initialize", IMAGE_NAME, width, height, false );
	}

	public void Show(){
		
		_class.CallStatic( "show" );
	}
	
	public void Show( long delayMillis ){
		
		_class.CallStatic( "show", delayMillis );
	}
	
	public void Hide(){
		
		_class.CallStatic( "hide" );
	}
	
	public void Hide( long delayMillis ){
		
		_class.CallStatic( "hide", delayMillis );
	}
}
