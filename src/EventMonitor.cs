/*
 * Logs each Unity message that reaches this GameObject as one Debug.Log line, and each message has
 * its own public show flag that can be toggled in the inspector. Unity invokes every handler below
 * simply because it is declared, so a cleared flag suppresses only the log line, not the call
 * itself. Each line reads "Name(args) objectName", with arguments concatenated through their
 * ToString. The object name is read at call time, except in the audio callback, which uses the
 * name cached in Awake.
 */
using UnityEngine;

/// <summary>
/// イベントが呼ばれると、その旨をログに出力します
/// </summary>
[AddComponentMenu("Event Monitor/EventMonitor")]
public class EventMonitor : MonoBehaviour {
	// MonoBehaviourに定義されているイベントメソッドの中で利用する。
	public bool showAwake = true;

	/// <summary>
	/// Off by default, as are the flags for LateUpdate, OnDrawGizmos, OnDrawGizmosSelected, OnGUI,
	/// OnRenderObject, OnWillRenderObject and Update: these callbacks repeat every frame, physics
	/// step or repaint, so enabling one writes a log line that often.
	/// </summary>
	public bool showFixedUpdate = false;

	public bool showLateUpdate = false;

	public bool showOnAnimatorIK = true;

	public bool showOnAnimatorMove = true;

	public bool showOnApplicationFocus = true;

	public bool showOnApplicationPause = true;

	public bool showOnApplicationQuit = true;

	public bool showOnAudioFilterRead = true;

	public bool showOnBecameInvisible = true;

	public bool showOnBecameVisible = true;

	public bool showOnCollisionEnter = true;

	public bool showOnCollisionExit = true;

	public bool showOnCollisionStay = true;

	/// <summary>
	/// The server, player and network-view flags from here on apply to callbacks sent by Unity's
	/// built-in Network and MasterServer messaging, so they stay silent unless that networking is
	/// in use.
	/// </summary>
	public bool showOnConnectedToServer = true;

	public bool showOnControllerColliderHit = true;

	public bool showOnDestroy = true;

	public bool showOnDisable = true;

	public bool showOnDisconnectedFromServer = true;

	public bool showOnDrawGizmos = false;

	public bool showOnDrawGizmosSelected = false;

	public bool showOnEnable = true;

	public bool showOnFailedToConnect = true;

	public bool showOnFailedToConnectToMasterServer = true;

	public bool showOnGUI = false;

	public bool showOnJointBreak = true;

	public bool showOnLevelWasLoaded = true;

	public bool showOnMasterServerEvent = true;

	/// <summary>
	/// Unity sends the OnMouse messages only when the GameObject has a Collider.
	/// </summary>
	public bool showOnMouseDown = true;

	public bool showOnMouseDrag = true;

	public bool showOnMouseEnter = true;

	public bool showOnMouseExit = true;

	public bool showOnMouseOver = true;

	public bool showOnMouseUp = true;

	public bool showOnMouseUpAsButton = true;

	public bool showOnNetworkInstantiate = true;

	public bool showOnParticleCollision = true;

	public bool showOnPlayerConnected = true;

	public bool showOnPlayerDisconnected = true;

	/// <summary>
	/// OnPostRender, OnPreCull, OnPreRender and OnRenderImage are sent only to components on a
	/// GameObject that has a Camera.
	/// </summary>
	public bool showOnPostRender = true;

	public bool showOnPreCull = true;

	public bool showOnPreRender = true;

	public bool showOnRenderImage = true;

	public bool showOnRenderObject = false;

	public bool showOnSerializeNetworkView = true;

	public bool showOnServerInitialized = true;

	public bool showOnTriggerEnter = true;

	public bool showOnTriggerExit = true;

	public bool showOnTriggerStay = true;

	/// <summary>
	/// OnValidate runs in the editor when the script loads or an inspector value changes, so
	/// toggling any flag on this component itself produces a log line.
	/// </summary>
	public bool showOnValidate = true;

	public bool showOnWillRenderObject = false;

	/// <summary>
	/// Reset is called in the editor when the component is first added or when Reset is chosen from
	/// its context menu, not during play.
	/// </summary>
	public bool showReset = true;

	public bool showStart = true;

	public bool showUpdate = false;

	/// <summary>
	/// Holds gameObject.name as it was in Awake. Only OnAudioFilterRead reads it, so a later rename
	/// appears in every log line except the audio one.
	/// </summary>
	private string cachedName;


	/// <summary>
	/// The name is cached before the flag check so that the audio callback has it even when Awake
	/// logging is switched off.
	/// </summary>
	protected void Awake() {
		cachedName = gameObject.name;
		if (showAwake)
			Debug.Log("Awake() " + gameObject.name);
	}

	protected void FixedUpdate() {
		if (showFixedUpdate)
			Debug.Log("FixedUpdate() " + gameObject.name);
	}

	protected void LateUpdate() {
		if (showLateUpdate)
			Debug.Log("LateUpdate() " + gameObject.name);
	}

	protected void OnAnimatorIK(int layerIndex) {
		if (showOnAnimatorIK)
			Debug.Log("OnAnimatorIK(" + layerIndex + ") " + gameObject.name);
	}

	protected void OnAnimatorMove() {
		if (showOnAnimatorMove)
			Debug.Log("OnAnimatorMove() " + gameObject.name);
	}

	protected void OnApplicationFocus(bool focusStatus) {
		if (showOnApplicationFocus)
			Debug.Log("OnApplicationFocus(" + focusStatus + ") " + gameObject.name);
	}

	protected void OnApplicationPause(bool pauseStatus) {
		if (showOnApplicationPause)
			Debug.Log("OnApplicationPause(" + pauseStatus + ") " + gameObject.name);
	}

	protected void OnApplicationQuit() {
		if (showOnApplicationQuit)
			Debug.Log("OnApplicationQuit() " + gameObject.name);
	}

	/// <summary>
	/// Unity calls this on the audio thread, where gameObject cannot be accessed, hence cachedName.
	/// Declaring the method places the component in the audio filter chain; data is left
	/// unmodified, so the samples pass through unchanged whether or not the flag is set.
	/// </summary>
	protected void OnAudioFilterRead(float[] data, int channels) {
		if (showOnAudioFilterRead)
			Debug.Log("OnAudioFilterRead(" + data + ", " + channels + ") " + cachedName);
	}

	protected void OnBecameInvisible() {
		if (showOnBecameInvisible)
			Debug.Log("OnBecameInvisible() " + gameObject.name);
	}

	protected void OnBecameVisible() {
		if (showOnBecameVisible)
			Debug.Log("OnBecameVisible() " + gameObject.name);
	}

	protected void OnCollisionEnter(Collision collisionInfo) {
		if (showOnCollisionEnter)
			Debug.Log("OnCollisionEnter(" + collisionInfo + ") " + gameObject.name);
	}

	protected void OnCollisionExit(Collision collisionInfo) {
		if (showOnCollisionExit)
			Debug.Log("OnCollisionExit(" + collisionInfo + ") " + gameObject.name);
	}

	protected void OnCollisionStay(Collision collisionInfo) {
		if (showOnCollisionStay)
			Debug.Log("OnCollisionStay(" + collisionInfo + ") " + gameObject.name);
	}

	protected void OnConnectedToServer() {
		if (showOnConnectedToServer)
			Debug.Log("OnConnectedToServer() " + gameObject.name);
	}

	protected void OnControllerColliderHit(ControllerColliderHit hit) {
		if (showOnControllerColliderHit)
			Debug.Log("OnControllerColliderHit(" + hit + ") " + gameObject.name);
	}

	protected void OnDestroy() {
		if (showOnDestroy)
			Debug.Log("OnDestroy() " + gameObject.name);
	}

	protected void OnDisable() {
		if (showOnDisable)
			Debug.Log("OnDisable() " + gameObject.name);
	}

	protected void OnDisconnectedFromServer(NetworkDisconnection info) {
		if (showOnDisconnectedFromServer)
			Debug.Log("OnDisconnectedFromServer(" + info + ") " + gameObject.name);
	}

	protected void OnDrawGizmos() {
		if (showOnDrawGizmos)
			Debug.Log("OnDrawGizmos() " + gameObject.name);
	}

	protected void OnDrawGizmosSelected() {
		if (showOnDrawGizmosSelected)
			Debug.Log("OnDrawGizmosSelected() " + gameObject.name);
	}

	/// <summary>
	/// For an active object OnEnable follows Awake immediately, so with the default flags the log
	/// begins Awake, OnEnable, then Start before any Update.
	/// </summary>
	protected void OnEnable() {
		if (showOnEnable)
			Debug.Log("OnEnable() " + gameObject.name);
	}

	protected void OnFailedToConnect(NetworkConnectionError error) {
		if (showOnFailedToConnect)
			Debug.Log("OnFailedToConnect(" + error + ") " + gameObject.name);
	}

	protected void OnFailedToConnectToMasterServer(NetworkConnectionError info) {
		if (showOnFailedToConnectToMasterServer)
			Debug.Log("OnFailedToConnectToMasterServer(" + info + ") " + gameObject.name);
	}

	protected void OnGUI() {
		if (showOnGUI)
			Debug.Log("OnGUI() " + gameObject.name);
	}

	protected void OnJointBreak(float breakForce) {
		if (showOnJointBreak)
			Debug.Log("OnJointBreak(" + breakForce + ") " + gameObject.name);
	}

	/// <summary>
	/// level is the build index of the scene that was loaded.
	/// </summary>
	protected void OnLevelWasLoaded(int level) {
		if (showOnLevelWasLoaded)
			Debug.Log("OnLevelWasLoaded(" + level + ") " + gameObject.name);
	}

	protected void OnMasterServerEvent(MasterServerEvent msEvent) {
		if (showOnMasterServerEvent)
			Debug.Log("OnMasterServerEvent(" + msEvent + ") " + gameObject.name);
	}

	protected void OnMouseDown() { if (showOnMouseDown) Debug.Log("OnMouseDown() " + gameObject.name); }

	protected void OnMouseDrag() { if (showOnMouseDrag) Debug.Log("OnMouseDrag() " + gameObject.name); }

	protected void OnMouseEnter() { if (showOnMouseEnter) Debug.Log("OnMouseEnter() " + gameObject.name); }

	protected void OnMouseExit() { if (showOnMouseExit) Debug.Log("OnMouseExit() " + gameObject.name); }

	/// <summary>
	/// OnMouseOver repeats every frame while the pointer stays over the collider, and OnMouseDrag
	/// repeats while the button is held, so their default-on flags log once per frame during hover
	/// or drag.
	/// </summary>
	protected void OnMouseOver() { if (showOnMouseOver) Debug.Log("OnMouseOver() " + gameObject.name); }

	protected void OnMouseUp() { if (showOnMouseUp) Debug.Log("OnMouseUp() " + gameObject.name); }

	protected void OnMouseUpAsButton() { if (showOnMouseUpAsButton) Debug.Log("OnMouseUpAsButton() " + gameObject.name); }

	protected void OnNetworkInstantiate(NetworkMessageInfo info) {
		if (showOnNetworkInstantiate)
			Debug.Log("OnNetworkInstantiate(" + info + ") " + gameObject.name);
	}

	protected void OnParticleCollision(GameObject other) {
		if (showOnParticleCollision)
			Debug.Log("OnParticleCollision(" + other + ") " + gameObject.name);
	}

	protected void OnPlayerConnected(NetworkPlayer player) {
		if (showOnPlayerConnected)
			Debug.Log("OnPlayerConnected(" + player + ") " + gameObject.name);
	}

	protected void OnPlayerDisconnected(NetworkPlayer player) {
		if (showOnPlayerDisconnected)
			Debug.Log("OnPlayerDisconnected(" + player + ") " + gameObject.name);
	}

	protected void OnPostRender() {
		if (showOnPostRender)
			Debug.Log("OnPostRender() " + gameObject.name);
	}

	protected void OnPreCull() {
		if (showOnPreCull)
			Debug.Log("OnPreCull() " + gameObject.name);
	}

	protected void OnPreRender() {
		if (showOnPreRender)
			Debug.Log("OnPreRender() " + gameObject.name);
	}

	/// <summary>
	/// Graphics.Blit sits outside the flag check. Once OnRenderImage is declared, the camera
	/// renders into src and relies on this method to fill dest, so without the copy the camera
	/// image would not reach its target.
	/// </summary>
	protected void OnRenderImage(RenderTexture src, RenderTexture dest) {
		if (showOnRenderImage)
			Debug.Log("OnRenderImage(" + src + ", " + dest + ") " + gameObject.name);
		Graphics.Blit(src, dest);
	}

	protected void OnRenderObject() {
		if (showOnRenderObject)
			Debug.Log("OnRenderObject() " + gameObject.name);
	}

	protected void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info) {
		if (showOnSerializeNetworkView)
			Debug.Log("OnSerializeNetworkView(" + stream + ", " + info + ") " + gameObject.name);
	}

	protected void OnServerInitialized() {
		if (showOnServerInitialized)
			Debug.Log("OnServerInitialized() " + gameObject.name);
	}

	protected void OnTriggerEnter(Collider other) {
		if (showOnTriggerEnter)
			Debug.Log("OnTriggerEnter(" + other + ") " + gameObject.name);
	}

	protected void OnTriggerExit(Collider other) {
		if (showOnTriggerExit)
			Debug.Log("OnTriggerExit(" + other + ") " + gameObject.name);
	}

	/// <summary>
	/// OnTriggerStay and OnCollisionStay are sent every physics step while contact lasts, so their
	/// default-on flags log once per step during any contact.
	/// </summary>
	protected void OnTriggerStay(Collider other) {
		if (showOnTriggerStay)
			Debug.Log("OnTriggerStay(" + other + ") " + gameObject.name);
	}

	protected void OnValidate() {
		if (showOnValidate)
			Debug.Log("OnValidate() " + gameObject.name);
	}

	protected void OnWillRenderObject() {
		if (showOnWillRenderObject)
			Debug.Log("OnWillRenderObject() " + gameObject.name);
	}

	protected void Reset() {
		if (showReset)
			Debug.Log("Reset() " + gameObject.name);
	}

	protected void Start() {
		if (showStart)
			Debug.Log("Start() " + gameObject.name);
	}

	protected void Update() {
		if (showUpdate)
			Debug.Log("Update() " + gameObject.name);
	}
}
