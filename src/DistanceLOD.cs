/*
 * Switches renderer groups by distance to the shared static target. Each frame the distance is
 * passed through _distanceAverage, and the first level from beginLevel whose threshold reaches it
 * is shown, or else the last level. Every other level is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class DistanceLOD : MonoBehaviour
{
	public static int beginLevel;
	public static Transform target = null;
	public Data[] datas;
	[HideInInspector]
	public int datasLength;

	Transform _transform;
	float _distance;
	floatAverage _distanceAverage = new floatAverage(5);
	int _level;
	Data _data;

	public void Initialize(params float[] distances)
	{
		datasLength = distances.Length;
		datas = new Data[datasLength];
		for (_level = 0; _level < datasLength; _level++)
		{
			datas[_level] = new Data(distances[_level]);
		}
	}

	public void Add(int level, Renderer renderer)
	{
		if (renderer == null) return;
		_data = datas[level];
		// Rebuilds the array on each call; level must be a valid index.
		var list = _data.renderers == null ? new List<Renderer>() : new List<Renderer>(_data.renderers);
		list.Add(renderer);
		_data.renderers = list.ToArray();
	}

	[System.Serializable()]
	public class Data
	{
		public float distance;
		public Renderer[] renderers;
		bool _enabled = true;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Data(float distance)
		{
			this.distance = distance;
		}

		/// <summary>
		/// 有効・無効
		/// </summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				// Skips unchanged values, so renderers are not touched every frame.
				if (_enabled == value) return;
				_enabled = value;
				for (_f = 0; _f < renderers.Length; _f++)
				{
					renderers[_f].enabled = _enabled;
				}
			}
		}

		int _f;

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(bool enabled = false)
		{
			_enabled = enabled;
			for (_f = 0; _f < renderers.Length; _f++) { renderers[_f].enabled = _enabled; }
		}
	}

	protected void Awake()
	{
		if (datasLength > 0)
		{
			// Level 0 starts visible and the rest start hidden.
			datas[0].Initialize(true);
			for (_level = 1; _level < datasLength; _level++)
			{
				datas[_level].Initialize();
			}
		}
		_transform = transform;
	}

	protected void Update()
	{
		if (target == null) return;

		// The distance is taken between the localPosition values of both transforms.
		_distance = _distanceAverage.Put(Vector3Tool.Distance(target.localPosition, _transform.localPosition));

		for (_level = 0; _level < datasLength; _level++)
		{
			_data = datas[_level];

			// With thresholds 10, 30 and 60 and a smoothed distance of 25, level 0 is hidden,
			// level 1 shown and level 2 hidden; at 100 the last level is shown anyway.
			if (_level >= beginLevel && _distance <= _data.distance || _level + 1 >= datasLength)
			{
				_data.enabled = true;
				for (_level++; _level < datasLength; _level++)
				{
					datas[_level].enabled = false;
				}
				return;
			}

			_data.enabled = false;
		}
	}
}
