/*
 * Builds and tracks one race scene. Start reads the race data, lays out a staggered starting grid,
 * creates the AI bikes and then the user's bike in the last slot, tunes each bike's speed, torque,
 * curve and brake offsets from upgrades, oil, tires and map balance, charges a temporary mileage
 * penalty, and records every bike's physics root for lookups by index. OnDrawGizmos holds two
 * editor one-shot tools, one placing the scene camera and one deriving mini map scale from the
 * road bounds. OnDestroy settles mileage and restores time scale, UI channel and audio volume. One
 * private counter, _f, is shared by the loops in several methods.
 */
using UnityEngine;


public partial class InGameManager : MonoBehaviour {
	[System.Serializable]
	public class MiniMap {
		public Vector2 positionOffset = Vector2Tool.zero;
		public Vector2 finishPositionOffset = Vector2Tool.zero;
		public Vector2 pointRatio = Vector2Tool.zero;
		public Vector2 pointOffset = Vector2Tool.zero;
		
		
		public Vector2 ToPosition(Vector3 position) {
			Vector2 result;
			
			result.x = pointOffset.x + position.x * pointRatio.x;
			result.y = pointOffset.y + position.z * pointRatio.y;
			
			return result;
		}
	}
	
	/// <summary>
	/// Charged when the race starts and refunded by SetMileage.
	/// </summary>
	public static readonly int PENALTY_MILEAGE = 3000;
	/// <summary>
	/// Size of the trigger box SetMotorbike adds to each bike's physics root.
	/// </summary>
	public static readonly Vector3 MOTORBIKE_CORVER_COLLIDER_SIZE = new Vector3(1.5f, 1f, 4f);
	public static readonly float MOTORBIKE_BEGIN_ENGINE_AUDIO_VOLUME = 0.7f;
	public static InGameManager instance = null;
	
	//--------------------------------- Inspector
	
	public string mapName;
	public Transform mapNameModel;
	public GameObject mapAllGoogle;
	public GameObject mapAllApple;
	
	public Light light;
	public LensFlareHelper lensFlare;
	
	//--------------------------------- Global
	
	public RoadData roadData;
	[System.NonSerialized]
	public GameData.MapAIBalanceData mapAIBalanceData;
	
	public Transform motorbikeStartPosition;
	/// <summary>
	/// x is the sideways stagger and y the spacing backward per grid slot.
	/// </summary>
	public Vector2 motorbikeLineupSpace = Vector2Tool.zero;
	
	public string audioID;
	[System.NonSerialized]
	public float timeScale = 1f;
	
	[System.NonSerialized]
	public int lapCount;
	[System.NonSerialized]
	public int lapPosition = -1;
	
	[System.NonSerialized]
	public float mileage;
	[System.NonSerialized]
	public bool mileageSave;
	
	[System.NonSerialized]
	public LinkController[] allLinks;
	[System.NonSerialized]
	public int allLinkCount;
	[System.NonSerialized]
	public LinkController[] AILinks;
	[System.NonSerialized]
	public int AILinkCount;
	[System.NonSerialized]
	public LinkController userLink;
	
	[System.NonSerialized]
	public Transform[] motorbikePhysicsRoots;
	
	//--------------------------------- Update
	
	public MiniMap miniMap;
	/// <summary>
	/// Editor one-shot switches: OnDrawGizmos runs the matching tool once and clears the flag.
	/// </summary>
	public bool updateCameraPosition;
	public bool updateMiniMap;
	[System.NonSerialized]
	public bool applicationPause;
	
	//--------------------------------- Private
	
	private int _f;
	
	
	//--------------------------------- MonoBehaviour
	
	protected void Awake() {
		// Set before any Start runs; OnDestroy switches back to the 2D channel.
		instance = this;
		
		UI.rootChannel = UI.RootChannel._3D;
	}
	
	protected void Start() {
		// Only the Apple map object is removed; mapAllGoogle stays in the scene.
		if(mapAllApple != null) { GameObjectTool.Destroy(mapAllApple); }
		
		LobbyMonitor.instance.pause = true;
		LobbyMonitor.instance.lobby = false;
		LeaderboardHelper.instance.autoUpdate = false;
		
		GameEnvironment.instance.light = light;
		DistanceLOD.target = InGameCameraEffect.instance.transform;
		
		UI_Race.setWorldRecordPublicProfileMessage = true;
		lensFlare.target = InGameCameraEffect.instance.transform;
		
		mapAIBalanceData = GameData.instance.GetMapAIBalanceData(mapName);
		
		lapCount = GamePlaying.instance.raceData.lapCount;
		// Player count from the race data sets how many bikes take part.
		allLinkCount = GamePlaying.instance.raceData.playerCount;
		
		// Sized before the branch below; without roadData the count drops to 1 and only slot 0 is
		// filled.
		Vector3[] startPositions = new Vector3[allLinkCount];
		Vector3 motorbikePositionForward = Vector3Tool.zero;
		if(roadData == null) {
			allLinkCount = 1;
			startPositions[0] = motorbikeStartPosition.position;
			motorbikePositionForward = motorbikeStartPosition.forward;
		} else {
			Vector3 lineupPosition = motorbikeStartPosition.position;
			motorbikePositionForward = motorbikeStartPosition.forward;
			Vector3 lineupRight = motorbikeStartPosition.right;
			
			// Slot i (from 1) sits x to the right when odd and x to the left when even, and y * i
			// behind the start: with spacing (2, 5) slot 1 is 2 right and 5 back, slot 2 is 2 left
			// and 10 back, slot 3 is 2 right and 15 back.
			for(_f = 1; _f <= allLinkCount; _f++) {
				startPositions[_f - 1] = lineupPosition + lineupRight * (((_f % 2) == 0) ? -1f : 1f) * motorbikeLineupSpace.x + (-motorbikePositionForward) * (motorbikeLineupSpace.y * _f);
			}
		}
		
		allLinks = new LinkController[allLinkCount];
		// The last slot is kept for the user, so with a count of 1 there are no AI bikes.
		AILinkCount = allLinkCount - 1;
		AILinks = new LinkController[AILinkCount];
		
		for(_f = 0; _f < AILinkCount; _f++) {
			allLinks[_f] = AILinks[_f] = CreateAIMotorbike(_f, startPositions[_f], motorbikePositionForward);
		}
		// The user takes the last index and so the furthest back position on the grid.
		allLinks[AILinkCount] = userLink = CreateUserMotorbike(AILinkCount, startPositions[AILinkCount], motorbikePositionForward);
		
		// Charged up front; SetMileage takes it back and adds the distance driven, once.
		GameData.instance.AddMileage(PENALTY_MILEAGE, true);
		// Read after SetMotorbike has applied every offset, so upgrades and consumables affect the
		// time scale.
		timeScale = GameData.instance.GetTimeScale(userLink.motorbike.TotalTorque(0f));
		
		_f = 0;
		motorbikePhysicsRoots = new Transform[allLinkCount];
		// Filled in allLinks order so the index lookups below line up.
		foreach(LinkController link in allLinks) {
			motorbikePhysicsRoots[_f++] = link.motorbike.model.root;
		}
		
		UI.Show<UI_InGame_Intro>(null);
	}
	
	protected void OnApplicationPause(bool pauseStatus) {
		// Only a pause is recorded; resuming does not clear the flag here.
		if(pauseStatus) {
			applicationPause = pauseStatus;
		}
	}
	
	protected void OnDrawGizmos() {
		// Puts the in-game camera at the map's motorbike position, then moves it 3 up and 50 back
		// and tilts it 10 degrees down.
		if(updateCameraPosition) {
			updateCameraPosition = false;
			
			Transform targetTransform = GameObjectTool.Find("3D Camera (InGame)").transform;
			Transform referenceTransform = GameObjectTool.Find<Transform>(StringBuilderTool.empty.Append(mapName).Append("/Motorbike Position").ToString());
			if(targetTransform == null || referenceTransform == null) {
				return;
			}
			
			
			targetTransform.transform.localPosition = referenceTransform.position;
			targetTransform.transform.localRotation = referenceTransform.rotation;
			// Translate uses the camera's own axes by default, so up and back follow the reference
			// rotation just copied.
			targetTransform.transform.Translate(0f, 3f, -50f);
			targetTransform.transform.Rotate(10f, 0f, 0f);
		}
		
		if(updateMiniMap) {
			updateMiniMap = false;
			
			GameObject road = GameObject.Find(StringBuilderTool.empty.Append(mapName).Append("/Road").ToString());
			if(road == null) {
				Debug.Log("[InGameManager] error: road null.");
				return;
			}
			// The mini map background's pixel size is the target area for the road's extent.
			UISprite mapBackground = GameObjectTool.Find<UISprite>("UI Root (3D)/UI_InGame_Main/Default/Mini Map/Background");
			if(mapBackground == null) {
				Debug.Log("[InGameManager] error: mini map background null.");
				return;
			}
			
			// The collider is only used to read the road's center and size and is removed right
			// after.
			BoxCollider roadBoxCollider = road.GetComponent<BoxCollider>();
			if(roadBoxCollider == null) {
				roadBoxCollider = road.AddComponent<BoxCollider>();
			}
			Vector3 center = roadBoxCollider.center;
			Vector3 size = roadBoxCollider.size;
			DestroyImmediate(roadBoxCollider);
			
			// Ratio is pixels per world unit: a 200 by 100 background over size (1000, 500) gives
			// (0.2, 0.2), and center (100, 50) then gives offset (-20, 10); the y of the collider
			// pairs with position.z in ToPosition.
			miniMap.pointRatio.x = mapBackground.width / size.x;
			miniMap.pointRatio.y = mapBackground.height / size.y;
			miniMap.pointOffset.x = center.x * -miniMap.pointRatio.x;
			miniMap.pointOffset.y = center.y * miniMap.pointRatio.y;
		}
	}
	
	protected void OnDestroy() {
		// The mileageSave flag makes this a no-op if the result screen already settled mileage.
		SetMileage();
		
		// Restores normal time and the 2D UI channel that Awake changed.
		CTime.instance.timeScale = 1f;
		
		UI.rootChannel = UI.RootChannel._2D;
		
		AudioController audioController = AudioController.instance;
		// The audio controller may already be gone while the scene is torn down.
		if(audioController != null) {
			audioController.allVolume = 1f;
		}
	}
	
	
	//--------------------------------- Private
	
	private LinkController CreateUserMotorbike(int positionIndex, Vector3 position, Vector3 positionForward) {
		// The user's bike uses the purchased oil and tires with their stored condition ratios.
		GameData.PurchaseMotorbike selectPM = GameData.instance.selectPurchaseMotorbike;
		
		// With administratorUserAI set, the user's bike is driven by an AI controller instead of
		// player input.
		InputController input = GameObjectTool.Instantiate<InputController>(GameSetting.instance.administratorUserAI ? GameEnvironment.instance.motorbike.AIController : GameEnvironment.instance.motorbike.userInputControllerPath, false);
		return SetMotorbike(GameData.instance.selectMotorbike, positionIndex, position, positionForward, selectPM.engineOilData, selectPM.engineOilConditionRatio, selectPM.tireData, selectPM.tireConditionRatio, GameData.instance.selectRider, input, true);
	}
	
	private LinkController CreateAIMotorbike(int positionIndex, Vector3 position, Vector3 positionForward) {
		// AI bikes use the race's AI class, or the user's bike class when none is given.
		MotorbikeController motorbike = GameData.instance.CreateRandomMotorbike(string.IsNullOrEmpty(GamePlaying.instance.raceData.AIClass) ? GameData.instance.selectMotorbike.data.class_ : GamePlaying.instance.raceData.AIClass);
		
		// AI bikes get the best oil and tires for their class at full condition 1.
		return SetMotorbike(motorbike, positionIndex, position, positionForward, GameData.instance.GetBestEngineOil(motorbike.data.class_), 1f, GameData.instance.GetBestTire(motorbike.data.class_), 1f, GameData.instance.CreateRandomRiderSuitHelmet(), GameObjectTool.Instantiate<InputController>(GameEnvironment.instance.motorbike.AIController, false), false);
	}
	
	private LinkController SetMotorbike(MotorbikeController motorbike, int motorbikePositionIndex, Vector3 motorbikePosition, Vector3 motorbikePositionForward, PerformanceData motorbikeEngineOilData, float motorbikeEngineOilConditionRatio, PerformanceData motorbikeTireData, float motorbikeTireConditionRatio, RiderController rider, InputController input, bool user) {
		// Every offset starts at 0 so the additions below never build on values left from earlier
		// use.
		motorbike.speed.topOffset1 = 0f;
		motorbike.speed.topOffset2 = 0f;
		motorbike.speed.topSubOffset1 = 0f;
		motorbike.torqueOffset1 = 0f;
		motorbike.torqueOffset2 = 0f;
		motorbike.torqueOffset3 = 0f;
		motorbike.curveResistanceOffset1 = 0f;
		motorbike.curveResistanceOffset2 = 0f;
		motorbike.brakeTorqueOffset1 = 0f;
		motorbike.brakeTorqueOffset2 = 0f;
		
		// Only AI input takes the map's corner speed offset, and its follow data only when the map
		// defines custom follow data.
		AIController AI = input as AIController;
		if(AI != null) {
			AI.cornerTopSpeedOffset = mapAIBalanceData.cornerTopSpeedOffset;
			
			if(mapAIBalanceData.customAIFollowData) {
				AI.followFrontData = mapAIBalanceData.AIFollowFrontData;
				AI.followBackwardData = mapAIBalanceData.AIFollowBackwardData;
			}
		}
		
		GameSetting.instance.AddAdminMotorbike(motorbike);
		
		float speedLevel = 0;
		float torqueLevel = 0;
		float curveLevel = 0;
		float brakeLevel = 0;
		
		// The user's levels come from the purchased upgrades.
		if(user) {
			speedLevel = GameData.instance.selectPurchaseMotorbike.upgradeSpeedLevel;
			torqueLevel = GameData.instance.selectPurchaseMotorbike.upgradeTorqueLevel;
			curveLevel = GameData.instance.selectPurchaseMotorbike.upgradeCurveLevel;
			brakeLevel = GameData.instance.selectPurchaseMotorbike.upgradeBrakeLevel;
		} else {
			motorbike.speed.topOffset1 += mapAIBalanceData.topSpeedOffset;
			motorbike.torqueOffset1 += mapAIBalanceData.torqueOffset;
			motorbike.curveResistanceOffset1 += mapAIBalanceData.curveResistanceOffset;
			motorbike.brakeTorqueOffset1 += mapAIBalanceData.brakeTorqueOffset;
			
			// Outside campaign races, an AILevel of -1 makes the AI copy the user's upgrade levels.
			if(GamePlaying.instance.raceType != GameData.RaceType.Campaign && GamePlaying.instance.raceData.AILevel == -1f) {
				speedLevel = GameData.instance.selectPurchaseMotorbike.upgradeSpeedLevel;
				torqueLevel = GameData.instance.selectPurchaseMotorbike.upgradeTorqueLevel;
				curveLevel = GameData.instance.selectPurchaseMotorbike.upgradeCurveLevel;
				brakeLevel = GameData.instance.selectPurchaseMotorbike.upgradeBrakeLevel;
			} else {
				speedLevel = GamePlaying.instance.raceData.AILevel;
				torqueLevel = GamePlaying.instance.raceData.AILevel;
				curveLevel = GamePlaying.instance.raceData.AILevel;
				brakeLevel = GamePlaying.instance.raceData.AILevel;
			}
			
			// Each grid position adds its own random upgrade amount to every level.
			GameData.MapAIPositionBalanceData mapAIPositionBalanceData = GameData.instance.GetMapAIPositionBalanceData(motorbikePositionIndex);
			
			speedLevel += mapAIPositionBalanceData.upgrade.random;
			torqueLevel += mapAIPositionBalanceData.upgrade.random;
			curveLevel += mapAIPositionBalanceData.upgrade.random;
			brakeLevel += mapAIPositionBalanceData.upgrade.random;
		}
		// Each level is turned into a value by the bike's upgrade table and added to the first
		// offset slot.
		motorbike.speed.topOffset1 += motorbike.data.GetUpgradeValue(motorbike.data.upgradeSpeed, speedLevel, false);
		motorbike.torqueOffset1 += motorbike.data.GetUpgradeValue(motorbike.data.upgradeTorque, torqueLevel, false);
		motorbike.curveResistanceOffset1 += motorbike.data.GetUpgradeValue(motorbike.data.upgradeCurve, curveLevel, false);
		motorbike.brakeTorqueOffset1 += motorbike.data.GetUpgradeValue(motorbike.data.upgradeBrake, brakeLevel, false);
		
		float oSpeed = 0f;
		float oTorque = 0f;
		float oCurve = 0f;
		float oBrake = 0f;
		// Each stat is oil times oil condition plus tire times tire condition: oil speed 4 at 0.5
		// and tire speed 2 at 1 gives 4.
		oSpeed = motorbikeEngineOilData.speed * motorbikeEngineOilConditionRatio + motorbikeTireData.speed * motorbikeTireConditionRatio;
		oTorque = motorbikeEngineOilData.torque * motorbikeEngineOilConditionRatio + motorbikeTireData.torque * motorbikeTireConditionRatio;
		oCurve = motorbikeEngineOilData.curve * motorbikeEngineOilConditionRatio + motorbikeTireData.curve * motorbikeTireConditionRatio;
		oBrake = motorbikeEngineOilData.brake * motorbikeEngineOilConditionRatio + motorbikeTireData.brake * motorbikeTireConditionRatio;
		
		// A positive speed bonus raises topOffset1; zero or a penalty such as -3 goes to
		// topSubOffset1 instead.
		if(oSpeed > 0) {
			motorbike.speed.topOffset1 += oSpeed;
		} else {
			motorbike.speed.topSubOffset1 += oSpeed;
		}
		motorbike.torqueOffset1 += oTorque;
		motorbike.curveResistanceOffset1 += oCurve;
		motorbike.brakeTorqueOffset1 += oBrake;
		
		// Offsets must be in place before the bike is initialized for play.
		LinkController link = LinkController.InitializePlay(motorbike, motorbikePositionIndex, motorbikePosition, motorbikePositionForward, rider, input, user);
		// A fixed-size trigger box on the physics root, centered on the body collider.
		BoxCollider corverCollider = ComponentTool.AddComponent<BoxCollider>(motorbike.model.root);
		corverCollider.isTrigger = true;
		corverCollider.size = MOTORBIKE_CORVER_COLLIDER_SIZE;
		corverCollider.center = motorbike.model.bodyBoxColider.center;
		motorbike.neutralRPMEnable = true;
		// Only the user's engine sound starts at the lower volume.
		if(user) {
			motorbike.engineAudioMasterVolume = MOTORBIKE_BEGIN_ENGINE_AUDIO_VOLUME;
		}
		
		return link;
	}
	
	/// <summary>
	/// Linear search over the roots; returns null when the transform belongs to no bike. It uses
	/// the shared _f counter.
	/// </summary>
	public MotorbikeController MotorbikePhysicsRootToMotorbike(Transform motorbikePhysicsRoot) {
		for(_f = 0; _f < allLinkCount; _f ++) {
			if(motorbikePhysicsRoots[_f] == motorbikePhysicsRoot) {
				return allLinks[_f].motorbike;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Same search as above, returning the whole link.
	/// </summary>
	public LinkController MotorbikePhysicsRootToLink(Transform motorbikePhysicsRoot) {
		for(_f = 0; _f < allLinkCount; _f ++) {
			if(motorbikePhysicsRoots[_f] == motorbikePhysicsRoot) {
				return allLinks[_f];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Takes back the penalty charged at race start and credits the distance driven instead, once:
	/// the result screen and OnDestroy both call this. The distance is added last, so the mileage
	/// difference the result screen reads is the race's distance.
	/// </summary>
	public void SetMileage() {
		if(mileageSave) return;
		mileageSave = true;
		// The refund comes first and the distance last; the int cast truncates, so 1234.9 credits
		// 1234.
		GameData.instance.AddMileage(-PENALTY_MILEAGE, true);
		// mileage is set when the user finishes (lapPosition too); a race left before that credits what the bike has ridden.
		GameData.instance.AddMileage((int)(lapPosition == -1 && userLink != null ? userLink.motorbike.mileage : mileage));
	}
}
