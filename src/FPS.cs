/*
 * Measures the frame rate in a coroutine started from Start: each frequency interval it counts
 * rendered frames, stores the rounded rate in value and the result of averageBuffer.Put in
 * averageValue, then invokes onChanged. The instance property hides the base accessor and creates
 * the object on first access.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 1秒毎のFPSを計算するシングルトンなゲームオブジェクト。
/// </summary>
public class FPS : SingletonMonoBehaviour<FPS> {
	private static FPS _instance = null;
	public new static FPS instance{
		get{
			if(_instance == null){
				_instance = NewInstance(true);
			}
			return _instance;
		}
	}

	public int value;
	public int averageValue;
	public intAverage averageBuffer = new intAverage(50);
	public System.Action onChanged;
	public float frequency = 1.0F;

	protected void Start(){
		StopAllCoroutines();
		StartCoroutine(Check());
	}
	public void Reset(){
		averageBuffer.Reset();
	}

	IEnumerator Check () {
		while(true){
			int LastFrameCount = Time.renderedFrameCount;
			float LastTime = Time.realtimeSinceStartup;
			
			yield return new WaitForSeconds(frequency);

			// Real time is measured because WaitForSeconds follows Time.timeScale. For example, 58
			// frames over 0.97 s gives 59.8, which rounds to 60.
			float timeSpan = Time.realtimeSinceStartup - LastTime;
			int FrameCount = Time.renderedFrameCount - LastFrameCount;

			value = Mathf.RoundToInt(FrameCount / timeSpan);
			averageValue = averageBuffer.Put(value);

			if(onChanged != null)
				onChanged();
		}
	}
}
