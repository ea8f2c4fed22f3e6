/*
 * Stores motorbike handling presets as serialized data: a nested Motorbike record of top speed,
 * torque and brake curves with their scalars and resistances, and gear-change speed ratios, held
 * once for each of the named fields below.
 */
using UnityEngine;

public class Backup : EasyScriptableObject<Backup>
{
    [System.Serializable]
    public class Motorbike
    {
        public float topSpeed;

        public AnimationCurve torqueGraph;
        public float torque;
        public float torqueResistance;
        public float curveResistance;

        public AnimationCurve brakeGraph;
        public float brakeTorque;
        public float brakeTorqueResistance;

        /// <summary>
        /// Six slots by default; values saved in the asset replace them.
        /// </summary>
        public float[] changeGearSpeedRatios = new float[6];
    }

	public static readonly string ASSET_PATH = "Prefab/Manager/Backup";
    private static Backup _instance;

    public Motorbike redhon2015ZBF300R;

    public Motorbike cClass;
    public Motorbike bClass;
    public Motorbike aClass;
    public Motorbike sClass;
    public Motorbike ssClass;
}
