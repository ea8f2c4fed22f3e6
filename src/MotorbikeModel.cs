/*
 * Holds the scene references for one motorbike's visual model and routes its physics callbacks to
 * the motorbike and AI logic. The static UpdateProcess walks a transform hierarchy with callbacks
 * the caller supplies. The Initialize_ helpers create named effect prefabs from GameEnvironment,
 * parent them under render with a reset local transform, and leave them inactive. At runtime,
 * contacts on layer 9 go to the optional AI controller, and road-limit collisions go to
 * MotorbikeController.RoadLimitProcess.
 */
using UnityEngine;
using System;

public class MotorbikeModel : TuneUp_MonoBehaviour
{
    /// <summary>
    /// Assigned at runtime rather than saved with the object; while it is null, every AI
    /// notification in the collision and trigger handlers is skipped.
    /// </summary>
    [NonSerialized]
    public AIController _AIController;
    public MotorbikeController motorbike;
    public DistanceLOD distanceLOD;
    public BoxCollider bodyBoxColider;
    
    public Transform root;
    [Serializable]
    public class Position
    {
        public Transform bottom;
        public Transform front;
        public Transform frontWheel;
        public Transform frontWheelBottom;
        public Transform rearWheel;
        public Transform rearWheelBottom;
        public Transform bodyBoxColiderCenter;
    }
    public Position position;
    public Transform render;
    public Renderer[] frontTires = new Renderer[3];
    public Renderer[] rearTires = new Renderer[3];
    public TransformHelper body;
    public BrakeLightController brakeLightOff;
    public BrakeLightController brakeLightOn;
    public TransformHelper handle;
    public TransformHelper frontFork;
    public Transform frontWheel;
    public Renderer frontWheelDirt;
    public Transform muffler;
    public TransformHelper swingArm;
    public Transform rearWheel;
    public Renderer rearWheelDirt;
    public Transform riderPosition;
    public Transform leftHandPosition;
    public Transform rightHandPosition;
    public Transform audioListener;
    public BackfireController[] backfires;
    public FrontRearTireSkidController frontRearTireSkid;
    public ParticleController roadSkidDust;
    public ParticleController roadNormalDirtDust;
    public ParticleController roadDirtDust;
    public ParticleController roadGrassDust;
    public Transform shadow;
    public static readonly float[] DISTANCE_LODS = new float[] { 10, 20, 300, 0 };
    public static readonly int DEFAULT_TIRE_ID = 2;
    public static readonly float ROAD_DUST_Y = 0.1f;

    /// <summary>
    /// Calls preProcess, then childPreProcess with the name "Root" for root, then once for each
    /// transform under root, inactive ones included, then postProcess. GetComponentsInChildren also
    /// returns root itself, so root is visited a second time under its own name. Exceptions from
    /// the per-child calls are swallowed and the walk goes on; exceptions from the other three
    /// calls propagate.
    /// </summary>
    public static void UpdateProcess(Transform root, Action preProcess, Action<string, Transform> childPreProcess, Action postProcess)
    {
        preProcess();
        childPreProcess("Root", root);
        foreach (Transform child in root.GetComponentsInChildren<Transform>(true))
            try { childPreProcess(child.name, child.transform); }
            catch { }
        postProcess();
    }

    public bool updateNewDesign;

    /// <summary>
    /// A new-design update always sets updateReplacePrefab too, and both flags are set before
    /// OnDrawGizmos is called.
    /// </summary>
    public void UpdateNewDesign()
    {
        updateNewDesign = true;
        updateReplacePrefab = true;
        OnDrawGizmos();
    }

    public bool update;
    public bool updateReplacePrefab;

    public void UpdateReplacePrefab()
    {
        updateReplacePrefab = true;
        OnDrawGizmos();
    }

    /// <summary>
    /// Instantiates the first entry in GameEnvironment.instance.motorbike.effects whose name
    /// matches exactly, or returns null when none does, so callers must check for null.
    /// </summary>
    T InstantiateEffects<T>(string name)
        where T : Component
    {
        foreach (GameObject go in GameEnvironment.instance.motorbike.effects)
            if (go.name == name) return GameObjectTool.Instantiate<T>(go, false);
        return null;
    }

    /// <summary>
    /// Reuses the TransformHelper already on t or adds one, and calls Memory on it every time, even
    /// when it already existed.
    /// </summary>
    TransformHelper Initialize_TransformHelper(Transform t)
    {
        var th = t.GetComponent<TransformHelper>();
        if (th == null) th = ComponentTool.AddComponent<TransformHelper>(t);
        th.Memory();
        return th;
    }

    /// <summary>
    /// Returns null when no effect has this name; otherwise the instance is reparented under render
    /// at its origin with no rotation and unit scale, and left inactive.
    /// </summary>
    FrontRearTireSkidController Initialize_FrontRearTireSkidController(string name)
    {
        FrontRearTireSkidController obj = InstantiateEffects<FrontRearTireSkidController>(name);
        if (obj == null) return null;
        Transform t = obj.transform;
        t.parent = null;
        t.parent = render;
        t.localPosition = Vector3Tool.zero;
        t.localEulerAngles = Vector3Tool.zero;
        t.localScale = Vector3Tool.one;
        t.gameObject.SetActive(false);
        return obj;
    }

    ParticleController Initialize_RoadDustParticleController(MotorbikeController motorbike, string name)
    {
        ParticleController obj = InstantiateEffects<ParticleController>(name);
        if (obj == null) return null;
        Transform t = obj.transform;
        t.parent = null;
        t.parent = render;
        // The dust sits ROAD_DUST_Y above render's origin with z set to the negated
        // rearWheelPosition.z; for example, a rearWheelPosition.z of -0.8 gives a local position
        // of (0, 0.1, 0.8).
        t.localPosition = new Vector3(0, ROAD_DUST_Y, -motorbike.rearWheelPosition.z);
        t.localEulerAngles = Vector3Tool.zero;
        t.localScale = Vector3Tool.one;
        t.gameObject.SetActive(false);
        return obj;
    }

    private ContactPoint _contactPoint;
    private Transform _transform;

    protected void OnCollisionEnter(Collision collisionInfo)
    {
        // Only the first contact point is used, both for the layer test and for the normal and
        // point passed on.
        _contactPoint = collisionInfo.contacts[0];
        switch (_contactPoint.otherCollider.gameObject.layer)
        {
            // Layer 9 contacts count a hit on the motorbike even without an AI controller; with
            // one, the enter and the enter-stay notifications are both sent on the first contact.
            case 9:
                motorbike.otherMotorbikeHitCount++;
                if (_AIController != null)
                {
                    _transform = _contactPoint.otherCollider.transform;
                    _AIController.OnOtherMotorbikeEnter(_transform);
                    _AIController.OnOtherMotorbikeEnterStay(_transform);
                }
                break;
            case (int)GameEnvironment.Layer.RoadLimit:
                // RoadLimit contacts pass the contact normal and point to RoadLimitProcess. Every
                // other layer is ignored.
                motorbike.RoadLimitProcess(_contactPoint.normal, _contactPoint.point, 0, false);
                break;
        }
    }

    protected void OnTriggerEnter(Collider other)
    {
        // Sends the same enter and enter-stay pair as a collision does, but leaves
        // otherMotorbikeHitCount unchanged.
        if (_AIController != null && other.gameObject.layer == 9)
        {
            _transform = other.transform;
            _AIController.OnOtherMotorbikeEnter(_transform);
            _AIController.OnOtherMotorbikeEnterStay(_transform);
        }
    }

    protected void OnTriggerStay(Collider other)
    {
        if (_AIController != null && other.gameObject.layer == 9)
            _AIController.OnOtherMotorbikeEnterStay(other.transform);
    }
}
