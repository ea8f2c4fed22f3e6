// Stand-in for NGUI's UIWidget (NGUI is absent here): a widget keeps its colour, size, depth and pivot and draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	[SerializeField] protected Material mMat;
	[SerializeField] protected AspectRatioSource mKeep = AspectRatioSource.Free;
	[SerializeField] protected float mAspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual Material material { get { return mMat; } set { mMat = value; } }

	/// <summary>Turning a kept aspect ratio on records the current width / height.</summary>
	public AspectRatioSource keepAspectRatio
	{
		get { return mKeep; }
		set
		{
			mKeep = value;
			if (value != AspectRatioSource.Free) mAspectRatio = (float)mWidth / mHeight;
		}
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = System.Math.Max(2, value);
			if (mKeep == AspectRatioSource.BasedOnWidth) mHeight = System.Math.Max(2, Mathf.RoundToInt(mWidth / mAspectRatio));
			else if (mKeep == AspectRatioSource.Free) mAspectRatio = (float)mWidth / mHeight;
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = System.Math.Max(2, value);
			if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = System.Math.Max(2, Mathf.RoundToInt(mHeight * mAspectRatio));
			else if (mKeep == AspectRatioSource.Free) mAspectRatio = (float)mWidth / mHeight;
		}
	}

	/// <summary>Sets the size; with a kept aspect ratio only the side it is based on is taken and the other follows.</summary>
	public void SetDimensions(int w, int h)
	{
		if (mKeep == AspectRatioSource.BasedOnWidth) width = w;
		else if (mKeep == AspectRatioSource.BasedOnHeight) height = h;
		else { mWidth = System.Math.Max(2, w); mHeight = System.Math.Max(2, h); mAspectRatio = (float)mWidth / mHeight; }
	}

	public virtual void MakePixelPerfect() { }
}
