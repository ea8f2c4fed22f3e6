/*
 * Holds one motorbike's inspector-set data: base stats, upgrade amounts, allowed engine oil and
 * tire IDs, and the cost of each upgrade level. GetUpgradeValue spreads an upgrade amount evenly
 * over the levels in upgradeRequireds.
 */
using UnityEngine;

public class MotorbikeData : GameObjectData {
	[System.Serializable]
	public class UpgradeRequired {
		[Tooltip("필요한 조각")]
		public int piece = 1;
		[Tooltip("코인 가격")]
		public int coin = 1;
	}
	public enum MotorbikeType {
		None,
		Scooter,
		Touring,
		Adventure,
		Cruiser,
		SuperSport,
		Sport,
		DualSport
	}

	[Tooltip("조정장치")]
	public MotorbikeController controller;
	[Tooltip("형식")]
	public MotorbikeType type;
	[Tooltip("엔진 형식")]
	public string engineType;
	[Tooltip("엔진 크기")]
	public int engineSize;
	[Tooltip("사용 가능 엔진오일 ID들")]
	public int[] usableEngineOilIDs;
	[Tooltip("앞 타이어 형식")]
	public string frontTireType;
	[Tooltip("뒤 타이어 형식")]
	public string rearTireType;
	[Tooltip("사용 가능 타이어 ID들")]
	public int[] usableTireIDs;
	[Tooltip("속도")]
	public float speed;
	[Tooltip("토크")]
	public float torque;
	[Tooltip("커브")]
	public float curve;
	[Tooltip("브레이크")]
	public float brake;
	[Tooltip("업그레이드 속도")]
	public float upgradeSpeed;
	[Tooltip("업그레이드 토크")]
	public float upgradeTorque;
	[Tooltip("업그레이드 커브")]
	public float upgradeCurve;
	[Tooltip("업그레이드 브레이크")]
	public float upgradeBrake;
	[Tooltip("기본 속도 포인트")]
	public float baseSpeedPoint;
	[Tooltip("기본 토크 포인트")]
	public float baseTorquePoint;
	[Tooltip("기본 커브 포인트")]
	public float baseCurvePoint;
	[Tooltip("기본 브레이크 포인트")]
	public float baseBrakePoint;
	[Tooltip("기본 엔진오일 ID")]
	public int defaultEngineOilID = -1;
	[Tooltip("기본 타이어 ID")]
	public int defaultTireID = -1;
	[Tooltip("업그레이드 필요들")]
	public UpgradeRequired[] upgradeRequireds = new UpgradeRequired[15];

	/// <summary>
	/// With limit, a level of 0 or below gives 0 and a level at or past the array length gives the
	/// full value; between those it is linear. Example with 15 levels and value 30: level 4 gives
	/// 30 / 15 * 4 = 8, level 15 gives 30, and without limit level 20 gives 40.
	/// </summary>
	public float GetUpgradeValue(float value, float level, bool limit = true) {
		if (limit) {
			if (level <= 0) return 0;
			if ((int)level >= upgradeRequireds.Length) return value;
		}
		return value / upgradeRequireds.Length * level;
	}
}
