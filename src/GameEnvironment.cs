using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// 게임 상황 클래스
/// </summary>
public class GameEnvironment : EasyScriptableObject<GameEnvironment>
{
	public static readonly string ASSET_PATH         = "Prefab/Manager/GameEnvironment";
	public static          GameEnvironment instance        = LoadAsset(ASSET_PATH); // 인스턴스


	public static readonly int TARGET_RESOLUTION_WIDTH  = 1280;
	public static readonly int TARGET_RESOLUTION_HEIGHT = 720;

	/// <summary>
	/// Collider layers (user layers start at 8). Layer 9 is the bikes', which MotorbikeModel reads
	/// as a raw 9.
	/// </summary>
	public enum Layer
	{
		RoadNormal		= 8,
		RoadLimit		= 10,
		RoadNormalDirt	= 11,
		RoadCurb		= 12,
		RoadDirt		= 13,
		RoadGrass		= 14,
		ResultTrigger	= 15
	}


	[Tooltip("중력 가속도 (m/sec), 기본: 9.81")]
	public float gravityAcceleration = 9.81f; // 중력 가속도

	[Tooltip("km/h를 m/sec로 변환값, 기본: 3.6")]
	public float KPH_To_msec = 3.6f; // kph to msec 값

	[Tooltip("Physics의 Raycast 때, 최소 길이, 기본: 0.001")]
	public float physicsRaycastGap = 0.001f; // Physics Raycast 갭

	[Tooltip("그림자 깊이, 기본: 10.0")]
	public float shadowDepth = 10.0f; // 그림자 깊이
	[Tooltip("그림자 높이, 기본: 0.02")]
	public float shadowHeight = 0.02f; // 그림자 높이

	/// <summary>
	/// 모토바이크 관련
	/// </summary>
	[Tooltip("모토바이크 관련")]public Motorbike motorbike;

	[System.Serializable]
	public class Motorbike
	{
		[Tooltip("중립 RPM 끄기 페이드")]
		public AnimationCurve neutralRPMTurnOffFadeGraph; // 중립 RPM 끄기 그래프

		[Tooltip("지면을 찾을때 공간, 기본: 0.01")]
		public float physicsRaycastGroundCheckGap = 0.01f; // Physics Raycast 지면 체크 갭


		[Tooltip("시작 린 각도")]
		public AnimationCurve beginLeanAngleRatioGraph; // 시작 린 각도 비율 그래프

		[Tooltip("길 제한 크래쉬 오디오 볼륨")]
		public AnimationCurve roadLimitCrashAudioVolumeGraph; // 길 제한 크래쉬 오디오 볼륨 그래프


		[Tooltip("AI 조정장치")]
		public GameObject AIController; // AIController

		[Tooltip("사용자 입력 조정장치")]
		public GameObject userInputControllerPath; // userInputControllerPath


		[Tooltip("절반 그림자")]
		public GameObject halfShadow; // 절반 그림자

		[Tooltip("효과들")]
		public GameObject[] effects; // 효과들


		[Tooltip("공중에서 기본 X 각도, 기본: 20.0")]
		public float xAngleOnFly = 20.0f; // 공중에서 기본 X 각도
		[Tooltip("공중에서 기본 X 각도 전환 값, 기본: 2.0")]
		public float xAngleOnFlyFade = 2.0f; // 공중에서 기본 X 각도 전환 값


		[Tooltip("이동 저항 (속도 -= 속도 x n), 기본: 0.1")]
		public float moveResistance = 0.1f; // 이동 저항
		[Tooltip("이동 저항 최소힘, 기본: 5.0")]
		public float moveResistanceMinForce = 5.0f; // 이동 저항 최소 힘
		[Tooltip("각도 이동 저항 (속도 -= 속도 x n x (X각도 / -90.0)")]
		public float angleMoveResistance = 0.01f; // 각도 이동 저항
		[Tooltip("토크 저항 (토크 = 토크 + (속도 / 100) * n), 기본: 9.943182")]
		public float torqueResistance = 9.943182f; // 토크 저항
		[Tooltip("브레이크 토크 저항 (브레이크 토크 = 브레이크 토크 + (속도 / 100) * n), 기본: 1.088701")]
		public float brakeTorqueResistance = 1.088701f; // 브레이크 토크 저항


		[Tooltip("이동 방향 전환 시간, 작을수록 공중으로 날아가지 않음, 기본: 0.1")]
		public float translateVectorFadeTime = 0.1f; // 이동 방향 전환 시간

		[Tooltip("중력을 서스펜션 고도 힘으로, 기본: 0.05")]
		public float gravityToSuspensionHeightForce = 0.05f; // 중력을 서스펜션 고도 힘으로


		[Tooltip("모델 위치를 렌더 위치로 전환 시간, 기본: 0.01")]
		public float rednerPositionFadeTime = 0.01f; // 모델 위치를 렌더 위치로 전환 시간
		[Tooltip("모델 회전을 렌더 회전으로 전환 시간, 기본: 0.01")]
		public float renderRotationFadeTime = 0.01f; // 모델 회전을 렌더 회전으로 전환 시간
	}

	/// <summary>
	/// 라이더 관련
	/// </summary>
	[Tooltip("라이더 관련")]public Rider rider;

	[System.Serializable]
	public class Rider
	{
		[Tooltip("호흡")]
		public AnimationCurve breathGraph; // 호흡 그래프

		[Tooltip("모션 전환 값, 기본: 14.0, 단위: Lerp/sec")]
		public float motionFade = 14.0f; // 모션 전환 값
	}

	[Tooltip("변경 쉐이더들")]
	public ChangeShader[] changeShaders; // 변경 쉐이더들

	[System.Serializable]
	public class ChangeShader
	{
		[Tooltip("이름")]
		[HideInInspector]
		public string name; // 이름

		[Tooltip("대상 메터리얼")]
		public Material targetMaterial; // 대상 메터리얼

		[Tooltip("기본 쉐이더")]
		public Shader defaultShader; // 기본 쉐이더


		[Tooltip("빌드 쉐이더")]
		public Shader buildShader; // 빌드 쉐이더


		[Tooltip("사용")]
		public bool use = true; // 사용
	}

	[Tooltip("디퓨즈 사용 안하는 메터리얼들")]
	public Material[] noDiffuseTransparentMaterials; // 디퓨즈 사용 안하는 메터리얼들



	/// <summary>
	/// km/h를 m/sec로 변환함
	/// </summary>
	///
	/// <param name="KPH">
	/// km/h 값
	/// </param>
	///
	/// <returns>
	/// m/sec 값
	/// </returns>
	public float KPH_to_msec( float KPH)
	{
		// Dividing by 3.6 turns km/h into m/s, so this field must stay a divisor: 36 km/h gives 10
		// m/s. A value of zero gives infinity.
		return KPH / this.KPH_To_msec;
	}
	/// <summary>
	/// km단위값을 mile 단위값으로 변환함
	/// </summary>
	///
	/// <param name="km">
	/// km 단위값
	/// </param>
	///
	/// <returns>
	/// mile 단위값
	/// </returns>
	public float fkm_to_mile(float km)
	{
		return km * 0.621371f;
	}
	public double km_to_mile(double km)
	{
		// This is the double form of the conversion. The distance formatter passes meters through
		// it, so the scale factor is the same whatever unit goes in.
		return km * 0.6213709712028503;
	}


	/// <summary>
	/// 브레이크에 의한 제동 거리를 계산함
	/// </summary>
	///
	/// <param name="now_kmh">
	/// 현재 KPH 값
	/// </param>
	///
	/// <param name="target_kmh">
	/// 목표 KPH 값
	/// </param>
	///
	/// <param name="brakeTorque">
	/// 제동 토크
	/// </param>
	///
	/// <returns>
	/// 제동 거리 값
	/// </returns>
	public float GetBrakingDistance(float now_kmh, float target_kmh, float brakeTorque)
	{
		// 현재 값이 목표 값보다 작을 때
		if(now_kmh <= target_kmh)
		{
			// A rider who is already at or below the target never needs braking distance, so a
			// negative result is not possible from this branch.
			return 0.0f; // 리턴
		}


		// 토크 합
		var torqueSum = now_kmh - target_kmh;

		// 토크시 시간
		var torqueSec = torqueSum / brakeTorque;


		// m/sec 도출
		var now_msec = (now_kmh + target_kmh) / this.KPH_To_msec;

		// The average speed over a linear slowdown is half the sum of the start and target speeds.
		// For example, 36 km/h down to 0 with brakeTorque 12 takes 3 seconds at 10 m/s, giving 15 m.
		return torqueSec * now_msec / 2.0f; // 리턴
	}


	/// <summary>
	/// 단위 문자열
	/// </summary>
	///
	/// <value>
	/// 문자열
	/// </value>
	public string localizeSpeedUnit
	{
		get
		{
			// 속도 단위에 따름
			switch(GameSetting.instance.speedUnit)
			{
				// KPH
				case GameSetting.SpeedUnit.KPH:
					return "KPH"; // KPH

				// MPH
				case GameSetting.SpeedUnit.MPH:
					return "MPH"; // MPH
			}


			// KPH
			return "KPH"; // KPH
		}
	}

	/// <summary>
	/// 속도 문자열로 변환한다
	/// </summary>
	///
	/// <param name="KPH">
	/// km/h 값
	/// </param>
	///
	/// <param name="unit">
	/// 단위 사용 유무, 기본: true
	/// </param>
	///
	/// <returns>
	/// 문자열
	/// </returns>
	public string ToLocalizeSpeedString(double KPH, bool unit = true)
	{
		// StringBuilderTool keeps one shared builder. It has to be emptied before each use, and
		// any earlier result must already have been turned into a string.
		StringBuilderTool.Empty();


		// 속도 단위에 따름
		switch(GameSetting.instance.speedUnit)
		{
			// KPH
			default:
				// Any unit the switch does not match falls back to KPH here.
				StringBuilderTool.sb.Append( DoubleTool.ToStringN_(KPH));
				if(unit)
				{
					StringBuilderTool.sb.Append("KPH"); // KPH
				}

				return StringBuilderTool.sb.ToString(); // 리턴


			// MPH
			case GameSetting.SpeedUnit.MPH:

				StringBuilderTool.sb.Append( DoubleTool.ToStringN_(km_to_mile(KPH)));
				if(unit)
				{
					StringBuilderTool.sb.Append("MPH"); // MPH
				}

				return StringBuilderTool.sb.ToString(); // 리턴
		}
	}

	/// <summary>
	/// 거리 문자열로 변환한다.
	/// 기본 1000.0(m) -> 1(km) 형태이다.
	/// </summary>
	///
	/// <param name="meter">
	/// m 값
	/// </param>
	///
	/// <param name="divUnit">
	/// 단위, 기본: 1000.0
	/// </param>
	///
	/// <param name="unit">
	/// 단위 사용 유무, 기본: true
	/// </param>
	///
	/// <returns>
	/// 문자열
	/// </returns>
	public string ToLocalizeDistanceString(double meter, double divUnit = 1000.0, bool unit = true)
	{
		StringBuilderTool.Empty();


		// 속도 단위에 따름
		switch(GameSetting.instance.speedUnit)
		{
			// KPH
			default:
				// divUnit scales meters into the unit shown. The default 1000 turns 1500 m into
				// 1.5 km, and a divUnit of 1 keeps plain meters.
				StringBuilderTool.sb.Append( DoubleTool.ToStringN_(meter / divUnit));
				if(unit)
				{
					StringBuilderTool.sb.Append("km"); // km
				}

				return StringBuilderTool.sb.ToString(); // 리턴


			// MPH
			case GameSetting.SpeedUnit.MPH:

				// This applies the mile factor to the meter value and then divides, so 1609.34 m
				// with divUnit 1000 shows about 1 mi.
				StringBuilderTool.sb.Append( DoubleTool.ToStringN_(km_to_mile(meter) / divUnit));
				if(unit)
				{
					StringBuilderTool.sb.Append("mi"); // mi
				}

				return StringBuilderTool.sb.ToString(); // 리턴
		}
	}


	/// <summary>
	/// 중력을 모토바이크 서스펜션 고도 힘으로 변경한다
	/// </summary>
	///
	/// <param name="gravity">
	/// 중력 값, m/s2, 얼마나 지면에 가깝냐 값
	/// </param>
	///
	/// <param name="speed">
	/// 현재 빠르기 값, km/h
	/// </param>
	///
	/// <returns>
	/// 모토바이크 서스펜션 고도 힘
	/// </returns>
	public float GravityToMotorbikeSuspensionHeightForce(float gravity, float speed)
	{
		// 값
		var value = speed * this.motorbike.gravityToSuspensionHeightForce;

		// The divisor is held at a minimum of 1, so at low speed the full gravity passes through.
		// For example, speed 100 with factor 0.05 divides gravity by 5, and speed 10 gives 0.5,
		// which is clamped to 1.
		return gravity / (value < 1.0f ? 1.0f : value); // 리턴
	}

	/// <summary>
	/// 광원
	/// </summary>
	///
	/// <value>
	/// 광원
	/// </value>
	public Light light
	{
		set
		{
			// 값
			var value1 = value.color * value.intensity;

			// Color times intensity can go above 1 in any channel. Clamping keeps the tint inside
			// the valid range of a material color.
			value1    = ColorTool.Clamp(value1, ColorTool.zero, ColorTool.one); // 클램프
			// Alpha is forced to opaque because multiplying by intensity also scaled it.
			value1.a  = 1.0f; // 설정

			// 디퓨즈 사용 안하는 메터리얼들의 카운트만큼 반복
			var count = this.noDiffuseTransparentMaterials.Length;
			for(var i = 0; i < count; ++i)
			{
				// These materials get the light's tint in place of diffuse lighting. Every element
				// must be non-null, or the loop throws.
				this.noDiffuseTransparentMaterials[i].color = value1; // 설정
			}
		}
	}

	/// <summary>
	/// 씬의 광원을 설정한다
	/// </summary>
	public Light SetLightOfScene()
	{
		// 광원
		var p_lobyLight = GameObjectTool.Find<Light>("Directional light");
		// If no light with that name is found, the materials keep their earlier tint and the
		// caller gets null.
		if(p_lobyLight != null)
		{
			// 설정
			this.light = p_lobyLight;
		}


		return p_lobyLight;
	}

	/// <summary>
	/// 현재 쉐이더를 기본 쉐이더로 설정한다
	/// </summary>
	public void NowShadersToDefaultShaders()
	{
		// 변경 쉐이더들의 숫자 만큼 반복
		var count = this.changeShaders.Length;
		for(var i = 0; i < count; ++i)
		{
			// This records the shader each material uses now, so ChangeDefaultShaders can restore
			// it later. It runs on every entry, including ones whose use flag is off.
			this.changeShaders[i].name          = this.changeShaders[i].targetMaterial.name; // 이름 설정
			this.changeShaders[i].defaultShader = this.changeShaders[i].targetMaterial.shader; // 현재 쉐이더 설정
		}
	}

	/// <summary>
	/// 기본 쉐이더로 변경한다
	/// </summary>
	public void ChangeDefaultShaders()
	{
		// 변경 쉐이더들의 숫자 만큼 반복
		var count = this.changeShaders.Length;
		for(var i = 0; i < count; ++i)
		{
			// The name is refreshed before the use check, so sorting by name still works for
			// entries that are switched off.
			this.changeShaders[i].name = this.changeShaders[i].targetMaterial.name;

			// 사용 중일때
			if(this.changeShaders[i].use)
			{
				// If NowShadersToDefaultShaders has never run, defaultShader is whatever value was
				// stored in the asset.
				this.changeShaders[i].targetMaterial.shader = this.changeShaders[i].defaultShader; // 기본 쉐이더로 설정
			}
		}
	}

	/// <summary>
	/// 빌드 쉐이더로 변경한다
	/// </summary>
	public void ChangeBuildShaders()
	{
		// 변경 쉐이더들의 숫자 만큼 반복
		var count = this.changeShaders.Length;
		for(var i = 0; i < count; ++i)
		{
			this.changeShaders[i].name = this.changeShaders[i].targetMaterial.name; // 이름

			// 사용 중일때
			if(this.changeShaders[i].use)
			{
				this.changeShaders[i].targetMaterial.shader = this.changeShaders[i].buildShader; // 빌드 쉐이더로 설정
			}
		}
	}


	/// <summary>
	/// 변경 쉐이더들을 정렬한다
	/// </summary>
	public void SortChangeShaders()
	{
		var list = new List<ChangeShader>(this.changeShaders); // { 리스트 생성 }

		// 정렬
		list.Sort((ChangeShader changeShader1, ChangeShader changeShader2) =>
		{
			// Sorting is by the hidden name field, which the shader methods fill in. If no method
			// has run first, names can be null and CompareTo throws.
			return changeShader1.name.CompareTo(changeShader2.name);
		});

		this.changeShaders = list.ToArray(); // 설정
	}

	/// <summary>
	/// 디퓨즈 사용 안하는 메터리얼들을 정렬한다
	/// </summary>
	public void SortNoDiffuseTransparentMaterials()
	{
		var list = new List<Material>(this.noDiffuseTransparentMaterials); // { 리스트 생성 }

		// 정렬
		list.Sort((Material material1, Material material2) =>
		{
			// This uses culture-sensitive string comparison. Every material must be non-null.
			return material1.name.CompareTo(material2.name);
		});

		this.noDiffuseTransparentMaterials = list.ToArray(); // 설정
	}
}
