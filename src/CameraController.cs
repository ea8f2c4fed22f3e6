/*
 * Fits a camera to a design resolution. UpdateCamera picks an override matching the screen size or
 * ratio, else the native resolution, then sets the viewport rect, transform scale and orthographic
 * size from the chosen AutoScale and FitMode. With a parent controller, it first updates the
 * parent and places itself inside the parent's rect. Static helpers turn a lens focal length into
 * a field of view.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class CameraController : MonoBehaviour
{
	public DisplayVR displayVR = new DisplayVR();
	public Resolution nativeResolution = new Resolution();
	public Resolution[] overrideResolutions = new Resolution[0];

	public enum AutoScale
	{
		None = 0,
		FitWidth = 1,
		FitHeight = 2,
		FitVisible = 3,
		StretchToFit = 4,
	}

	public enum FitMode
	{
		TopLeft = 0,
		TopCenter = 1,
		TopRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		BottomLeft = 6,
		BottomCenter = 7,
		BottomRight = 8,
	}

	[System.Serializable()]
	public class DisplayVR
	{
		public bool use;
		public bool keepScale;
		public bool right;
	}

	[System.Serializable()]
	public class Resolution
	{
		public CameraController parent;
		public bool matchRatio = false;
		public int width = 720;
		public int height = 1280;
		public AutoScale autoScale = AutoScale.FitVisible;
		public FitMode fitMode = FitMode.MiddleCenter;
		public Vector2 positionOffset = Vector2Tool.zero;
	}

	private void Awake()
	{
		UpdateCamera();
	}

	Resolution UpdateCamera()
	{
		var rectParent = new Rect(0, 0, 1, 1);
		var rect = new Rect(0, 0, 1, 1);
		var scale = new Vector3(1, 1, 1);
		Resolution r = SearchOverride();
		if (r == null) r = nativeResolution;
		else
		{
			// An override takes its parent and position offset from nativeResolution.
			r.parent = nativeResolution.parent;
			r.positionOffset = nativeResolution.positionOffset;
		}

		if (r.autoScale == AutoScale.None)
		{
			camera.rect = rect;
			transform.localScale = scale;
			return null;
		}
		if (r.parent == null)
		{
			rectParent = new Rect(0, 0, 1, 1);
			GetViewPortSize(r.positionOffset, r.width, r.height, r.autoScale, ref rect, ref scale);
		}
		else
		{
			// The parent is updated first; its design pixels convert to viewport fractions through
			// factX and factY, for example a parent rect width of 0.5 over 720 pixels.
			Resolution parentR = r.parent.UpdateCamera();
			if (parentR == null) { camera.rect = rect; transform.localScale = scale; return null; }
			rectParent = r.parent.camera.rect;
			scale = r.parent.camera.transform.localScale;
			var factX = rectParent.width / parentR.width;
			var factY = rectParent.height / parentR.height;
			rect.x = r.positionOffset.x * factX;
			rect.y = r.positionOffset.y * factY;
			rect.width = r.width * factX;
			rect.height = r.height * factY;
		}

		GetViewPortPosition(rectParent, ref rect, r.fitMode);

		if (displayVR.use)
		{
			// Halves the width for one eye, and the right eye shifts by that width; keepScale also
			// halves the height and raises it by a quarter of the original height so it stays
			// centered.
			rect.width /= 2;
			if (displayVR.right) rect.x += rect.width;
			if (displayVR.keepScale)
			{
				rect.height /= 2;
				rect.y += rect.height / 2;
			}
		}

		// Half the design height, so the view spans r.height world units vertically.
		camera.orthographicSize = (float)r.height / 2;
		camera.rect = rect; transform.localScale = scale; return r;
	}

	Resolution SearchOverride()
	{
		// Ratio as an integer percentage, so 1920x1080 gives 177; an exact size or a ratio match
		// within each entry counts, and the first matching entry is returned.
		var ratio = (int)((float)Screen.width / (float)Screen.height * 100);
		foreach (var r in overrideResolutions)
		{
			if (r.width == Screen.width && r.height == Screen.height) return r;
			if (r.matchRatio && ratio == (int)((float)r.width / (float)r.height * 100)) return r;
		}
		return null;
	}

	static void GetViewPortSize(Vector2 offset, int width, int height, AutoScale autoScale, ref Rect rect, ref Vector3 scale)
	{
		rect.x = 0;
		rect.y = 0;
		rect.width = 1;
		rect.height = 1;
		scale.x = scale.y = scale.z = 1;

		var screenRatio = (float)UnityEngine.Screen.width / (float)Screen.height;
		var ratio = (float)width / (float)height;

		switch (autoScale)
		{
			case AutoScale.FitWidth:
				// For a 720x1280 design (0.5625) on a 0.45 screen, factorH is 0.2 and rect height
				// 0.8; on a 0.75 screen factorH is negative, so the scale grows to about 1.33 and
				// the height stays 1.
				var factorH = 1 - screenRatio / ratio;
				if (factorH < 0)
				{
					scale.x = scale.y = 1 - factorH;
					factorH = 0;
				}
				rect.height = 1 - factorH;
				break;
			case AutoScale.FitHeight:
				var factorW = 1 - ratio / screenRatio;
				if (factorW < 0)
				{
					scale.x = scale.y = 1 - factorW;
					factorW = 0;
				}
				rect.width = 1 - factorW;
				break;
			case AutoScale.FitVisible:
				// Keeps the whole design visible: height becomes screenRatio/ratio on narrower
				// screens, otherwise width becomes ratio/screenRatio.
				if (screenRatio <= ratio) rect.height = 1 - (1 - screenRatio / ratio);
				else rect.width = 1 - (1 - ratio / screenRatio);
				break;
			case AutoScale.StretchToFit:
				scale.x = screenRatio / ratio;
				break;
		}

		// Converts the pixel offset into a viewport fraction of the fitted rect.
		rect.x = offset.x * (rect.width / width);
		rect.y = offset.y * (rect.height / height);
	}

	static void GetViewPortPosition(Rect area, ref Rect rect, FitMode fitMode)
	{
		// Viewport y grows upward, so top alignments use yMax minus the height; MiddleCenter in a
		// full area with width 0.8 adds 0.1 to x.
		switch (fitMode)
		{
			case FitMode.TopLeft:
				rect.x += area.xMin;
				rect.y += area.yMax - rect.height;
				break;
			case FitMode.TopCenter:
				rect.x += area.center.x - rect.width / 2;
				rect.y += area.yMax - rect.height;
				break;
			case FitMode.TopRight:
				rect.x += area.xMax - rect.width;
				rect.y += area.yMax - rect.height;
				break;
			case FitMode.MiddleLeft:
				rect.x += area.xMin;
				rect.y += area.center.y - rect.height / 2;
				break;
			case FitMode.MiddleCenter:
				rect.x += area.center.x - rect.width / 2;
				rect.y += area.center.y - rect.height / 2;
				break;
			case FitMode.MiddleRight:
				rect.x += area.xMax - rect.width;
				rect.y += area.center.y - rect.height / 2;
				break;
			case FitMode.BottomLeft:
				rect.x += area.xMin;
				rect.y += area.yMin;
				break;
			case FitMode.BottomCenter:
				rect.x += area.center.x - rect.width / 2;
				rect.y += area.yMin;
				break;
			case FitMode.BottomRight:
				rect.x += area.xMax - rect.width;
				rect.y += area.yMin;
				break;
		}
	}

	public static float LensToFOVXof35mmFilm(float Lens)
	{
		return LensToFOVX(36f, Lens);
	}

	public static float LensToFOVYof35mmFilm(float Lens)
	{
		return LensToFOVY(24f, Lens);
	}

	public static float LensToFOVof35mmFilm(float Lens)
	{
		return LensToFOV(36f, 24f, Lens);
	}

	public static float LensToFOVX(float FilmWidth, float Lens)
	{
		// Field of view is 2·atan(film/2/lens) in degrees; a 50 mm lens on 36 mm film gives about
		// 39.6.
		return 2f * Mathf.Atan(FilmWidth / 2f / Lens) * Mathf.Rad2Deg;
	}

	public static float LensToFOVY(float FilmHeight, float Lens)
	{
		return 2f * Mathf.Atan(FilmHeight / 2f / Lens) * Mathf.Rad2Deg;
	}


	public static float LensToFOV(float FilmWidth, float FilmHeight, float Lens)
	{
		// Uses the film diagonal, about 43.3 mm for 36x24.
		float diagonalFilm = Mathf.Sqrt(Mathf.Pow(FilmWidth, 2f) + Mathf.Pow(FilmHeight, 2f));
		return 2f * Mathf.Atan(diagonalFilm / 2f / Lens) * Mathf.Rad2Deg;
	}
}
