/*
 * Spawns count clones of target at random local positions within positionRange and gives each one
 * the test material. OnGUI shows the current and average FPS on a button that resets the counter,
 * and a second button reassigns the material to every spawned renderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerformanceCheck : MonoBehaviour {

	public GameObject target;
	public Material material;
	public int count				= 100;
	public Vector3 positionRange	= Vector3Tool.zero;

	private List<Renderer> _renderers	= new List<Renderer>();

	// METHOD
	protected void Start() {
		for(int i = 0; i < this.count; i++) {
			Transform targetClone	= GameObjectTool.Instantiate<Transform>(this.target, true);
			targetClone.localPosition	= Vector3Tool.Random(-this.positionRange, this.positionRange);

			Renderer renderer			= targetClone.GetComponent<Renderer>();
			renderer.material			= this.material;

			this._renderers.Add(renderer);
		}
	}

	protected void OnGUI() {
		GUI.skin.button.fontSize	= 10;

		EasyGUI.instance.Set(0f, 0f, 100f, 50f);
		EasyGUI.instance.Button(FPS.instance.value + "/" + FPS.instance.averageValue, () => {
			FPS.instance.Reset();
		});

		EasyGUI.instance.Button("Change Material", () => {
			foreach(var item in this._renderers) {
				item.material	= this.material;
			}
		});
	}
}
