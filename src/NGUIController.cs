/*
 * Rebuilds an NGUI panel's widget tree so widgets draw in a predictable order. ConstructWidget
 * first flattens the widgets under the panel and removes empty transforms. It then walks the
 * widgets by depth, moving z back for each new atlas, and moves everything from the point where an
 * atlas reappears into a new child panel, recursing there. A final pass renumbers the depths, with
 * labels optionally placed last.
 */
using System.Collections;
using UnityEngine;

public class NGUIController
{
	class UIWidgetCompare : IComparer, System.Collections.Generic.IComparer<UIWidget>
	{
		int IComparer.Compare(object x, object y)
		{
			return Compare((UIWidget)x, (UIWidget)y);
		}
		public int Compare(UIWidget x, UIWidget y)
		{
			return x.depth.CompareTo(y.depth);
		}
	}
	
	public static void LineupWidget(GameObject baseObj)
	{
		// A widget whose parent is neither a widget nor a panel is treated as wrapped, so the
		// wrapper is moved under baseObj in place of the widget.
		foreach(UIWidget w in GetWidgetList(baseObj))
		{
			if (!IsWidget(w.transform.parent) && !IsPanel(w.transform.parent))
				w.transform.parent.parent = baseObj.transform;
			else
				w.transform.parent = baseObj.transform;
		}
		// Deletes leaf transforms that have no widget, then ancestors left empty, stopping at
		// baseObj, at a widget or at a node that still has children. DestroyImmediate makes
		// childCount drop at once, which this climb relies on.
		foreach(Transform t in baseObj.GetComponentsInChildren<Transform>(true))
		{
			if (t.gameObject == baseObj) continue;
			if (IsWidget(t)) continue;
			if (t.childCount > 0)  continue;
			Transform t2 = t.parent;
			GameObject.DestroyImmediate(t.gameObject);
			while(t2 != baseObj.transform)
			{
				if (IsWidget(t2)) break;
				if (t2.childCount > 0)  break;
				Transform t3 = t2;
				t2 = t2.parent;
				GameObject.DestroyImmediate(t3.gameObject);
			}
		}
	}
	

	public static ArrayList CollectWidget(GameObject baseObj)
	{
		ArrayList	l	= new ArrayList();
		foreach(UIWidget w in GetWidgetList(baseObj))
		{
			l.Add(w);
		}
		if (l.Count <= 0) return null;
		l.Sort(new UIWidgetCompare());
		return l;
	}
	
	public static ArrayList SortWidgetDepth(GameObject baseObj, int beginDepth, bool alwaysTopLabel)
	{	
		ArrayList	l	=CollectWidget(baseObj);
		if (l == null)	return null;
		
		// With beginDepth 0 and sprite 5, label 6, sprite 7, plain mode gives 0, 1, 2. Label mode
		// gives the sprites 0 and 1 and the label 2, hence the re-sort.
		if (!alwaysTopLabel)
		{
			foreach (UIWidget w in l) w.depth = beginDepth++;
		}
		else
		{
			foreach (UIWidget w in l)
			{
				if (IsLabel(w))	continue;
				w.depth = beginDepth++;
			}
			foreach (UIWidget w in l)
			{
				if (!IsLabel(w))	continue;
				w.depth = beginDepth++;
			}
			l.Sort(new UIWidgetCompare());
		}
		return l;
	}
	
	public static ArrayList ConstructWidget(GameObject basePanel, float beginZ, float zStep, int beginDepth, bool alwaysTopLabel)
	{
		if (!IsPanel(basePanel))	return null;

		// The final SortWidgetDepth renumbers every widget from beginDepth, including those moved
		// into nested panels.
		LineupWidget(basePanel.gameObject);
		_ConstructWidget(basePanel, beginZ, zStep, beginDepth, alwaysTopLabel);
		return SortWidgetDepth(basePanel, beginDepth, alwaysTopLabel);
	}
	
	private static void _ConstructWidget(GameObject basePanel, float beginZ, float zStep, int beginDepth, bool alwaysTopLabel)
	{
		ArrayList l = SortWidgetDepth(basePanel.gameObject, beginDepth, alwaysTopLabel);
		if (l == null)	return;
		
		for(int i=0; i<l.Count; i++)
		{
			UIWidget w = (UIWidget)l[i];
			string atlasName = GetAtlasName(w);
			bool found = false;
			bool found2= false;
			// Scans earlier widgets backward. found marks that a different atlas lies in between,
			// and found2 that the same atlas was met before any break. Atlases A, B, A split at
			// the third widget.
			for(int j=i-1; j>=0; j--)
			{
				if (atlasName != GetAtlasName((UIWidget)l[j]))
				{
					found = true;
					continue;
				}
				if (found)
				{
					int subBeginDepth = int.MaxValue;
					Transform p = (new GameObject("Panel", typeof(UIPanel))).transform;
					p.parent = basePanel.transform;
					p.gameObject.layer = basePanel.layer;
					p.localPosition = Vector3.zero;
					SetLocalPositionZ(p, beginZ - zStep);
					
					// Moves this widget and every later one into the new panel; subBeginDepth
					// keeps their lowest depth for the recursive renumbering.
					for(; i<l.Count; i++)
					{
						w = (UIWidget)l[i];
						if (subBeginDepth > w.depth)
							subBeginDepth = w.depth;
						if (IsPanel(w.transform.parent))
							w.transform.parent = p;
						else
							w.transform.parent.parent = p;
						SetLocalPositionZ(w.transform, 0f);
					}
					_ConstructWidget(p.gameObject, 0f, zStep, subBeginDepth, alwaysTopLabel);
					return;
			
				}
				found2 = true;
			}
			// z steps back only when the atlas doesn't continue the run before it. Atlases A, A, B
			// with beginZ 0 and zStep 1 get z values 0, 0, -1.
			if (i>0 && !found2)	beginZ -= zStep;
			if (!IsPanel(w.transform.parent))
				SetLocalPositionZ(w.transform.parent, 0f);
			SetLocalPositionZ(w.transform, beginZ);
		}
	}
	
	public static void SetLocalPositionZ(Transform t, float z)
	{
		Vector3 p = t.localPosition;
		p.z = z;
		t.localPosition = p;
	}
	
	public static string GetAtlasName(UIWidget widget)
	{
		// Widgets without a material share the empty name, so they count as one atlas.
		string name = ((widget.material == null) ? string.Empty : widget.material.name);
		return ((name == null) ? string.Empty : name);
	}

	public static UIWidget[] GetWidgetList(GameObject g)
	{
		return g.GetComponentsInChildren<UIWidget>(true);
	}
	
	public static Transform FindMyPanel(Transform t)
	{
		// Starts at the parent, so t itself is never returned; returns null when no ancestor has a
		// UIPanel.
		while(true)
		{
			t	= t.parent;
			if (t == null)  return null;
			if (IsPanel(t))	return t;
		}
	}
	
	public static bool IsPanel(MonoBehaviour m)
	{
		return (m.GetComponent<UIPanel>() != null);
	}
	
	public static bool IsPanel(GameObject g)
	{
		return (g.GetComponent<UIPanel>() != null);
	}

	public static bool IsPanel(Transform t)
	{
		return (t.GetComponent<UIPanel>() != null);
	}

	public static bool IsWidget(MonoBehaviour m)
	{
		return (m.GetComponent<UIWidget>() != null);
	}

	public static bool IsWidget(Transform t)
	{
		return (t.GetComponent<UIWidget>() != null);
	}

	public static bool IsLabel(MonoBehaviour m)
	{
		return (m.GetComponent<UILabel>() != null);
	}

	public static bool IsLabel(Transform t)
	{
		return (t.GetComponent<UILabel>() != null);
	}
	
		
}
