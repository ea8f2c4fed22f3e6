/*
 * Caches component references in serialized fields that hide the inherited shortcut properties, so
 * subclasses read a field instead of the base property. The cache is filled in the editor: setting
 * updateTuneUpMonoBehaviour makes the next OnDrawGizmos call copy every base value into its field
 * and then clear the flag.
 */
using UnityEngine;

public class TuneUp_MonoBehaviour : MonoBehaviour {
	#pragma warning disable 0414
	
	[HideInInspector]
	new public Animation animation;
	[HideInInspector]
	new public AudioSource audio;
	[HideInInspector]
	new public Camera camera;
	[HideInInspector]
	new public Collider collider;
	[HideInInspector]
	new public Collider2D collider2D;
	[HideInInspector]
	new public ConstantForce constantForce;
	/// <summary>
	/// Unlike the other cached fields, this one stays visible in the Inspector.
	/// </summary>
	new public GameObject gameObject;
	[HideInInspector]
	new public GUIText guiText;
	[HideInInspector]
	new public GUITexture guiTexture;
	[HideInInspector]
	new public HingeJoint hingeJoint;
	[HideInInspector]
	new public Light light;
	[HideInInspector]
	new public NetworkView networkView;
	[HideInInspector]
	new public ParticleEmitter particleEmitter;
	[HideInInspector]
	new public ParticleSystem particleSystem;
	[HideInInspector]
	new public Renderer renderer;
	[HideInInspector]
	new public Rigidbody rigidbody;
	[HideInInspector]
	new public Rigidbody2D rigidbody2D;
	[HideInInspector]
	new public Transform transform;
	public bool updateTuneUpMonoBehaviour = false;


	/// <summary>
	/// Unity calls this in the editor when gizmos are drawn, so the refresh runs without entering
	/// play mode and happens once for each time the flag is set.
	/// </summary>
	protected void OnDrawGizmos () {
		if (updateTuneUpMonoBehaviour) {
			animation	= base.animation;
			audio		= base.audio;
			camera		= base.camera;
			collider	= base.collider;
			collider2D	= base.collider2D;
			constantForce	= base.constantForce;
			gameObject	= base.gameObject;
			guiText		= base.guiText;
			guiTexture	= base.guiTexture;
			hingeJoint	= base.hingeJoint;
			light		= base.light;
			networkView	= base.networkView;
			particleEmitter	= base.particleEmitter;
			particleSystem	= base.particleSystem;
			renderer	= base.renderer;
			rigidbody	= base.rigidbody;
			rigidbody2D	= base.rigidbody2D;
			transform	= base.transform;
			updateTuneUpMonoBehaviour = false;
		}
	}
}
