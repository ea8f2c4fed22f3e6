using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 게임 플레잉 클래스
/// </summary>
public class GamePlaying : EasyScriptableObject<GamePlaying>
{
	public static readonly string ASSET_PATH = "Prefab/Manager/GamePlaying";

	public static GamePlaying instance = LoadAsset(ASSET_PATH); // 인스턴스


	[Tooltip("레이스 형식")]
	public GameData.RaceType raceType;

	[Tooltip("레이스 데이터")]
	public GameData.RaceData raceData;

	[Tooltip("실제 레이스 데이터")]
	[NonSerialized]
	public GameData.RaceData realRaceData;

	[Tooltip("다음 레이스 데이터들")]
	[NonSerialized]
	public List<GameData.RaceData> nextRaceDatas = new List<GameData.RaceData>(); // 다음 레이스 데이터들

	[Tooltip("Adbrix retention name")]
	[NonSerialized]
	public string adbrixRetentionName;


	public bool lobbyIgnoreCheck = false;
	public bool inGameSkipIntro  = false;
	public bool inGameSkipSignal = false;
	public bool inGameUserOnly   = false;
	public bool inGameUserAI     = false;
	public bool inGameAI_SameMotorbike = false;
	public bool inGameSkipItem   = false;
	public bool inGameGUI        = false;
	public bool setupEnviroment  = false;
	public bool riderPositionSetup   = false;

	// 캡쳐 모드
	public bool captureMode   = false;
	public bool captureUIMode = true;


	/// <summary>
	/// 초기화를 한다
	/// </summary>
	public void Initialize()
	{
		// Clearing the map name makes StartRace do nothing until a new map is chosen.
		this.raceData.mapName = null; // 맵 이름 초기화
	}

	/// <summary>
	/// 레이스를 시작한다
	/// </summary>
	///
	/// <param name="check">
	/// 체크 유무, 기본: false
	/// </param>
	///
	/// <param name="onStart">
	/// 시작시 호출 될 함수 포인터 변수, 기본: null
	/// </param>
	public void StartRace(bool check = false, Action onStart = null)
	{
		// 맵 이름이 존재하지 않을 때
		if(string.IsNullOrEmpty(this.raceData.mapName) == true)
		{
			// Without a map there is no track scene to load, so onStart is never called either.
			return; // 리턴
		}


		// 체크 일때
		if(check == true)
		{
			// 데일리 재도전을 갱신함
			GameData.instance.worldRecord.UpdateDayTry();


			// 세계 신기록 레이스일 때
			if(this.raceType == GameData.RaceType.WorldRecord)
			{
				// 세계 신기록 데일리 재도전 카운트가 0개 일때
				if(GameData.instance.worldRecord.isDayTry == false)
				{
					UI_Race_WorldRecordPopup.Show(); // 세계 신기록 비용 팝업을 보여준다
					// This returns before anything is spent or loaded, and onStart is not called.
					return; // 리턴
				}
			}


			// 헬멧 충전을 갱신함
			GameData.instance.helmet.UpdateCharge();


			// 헬멧 값이 레이스를 시작하기 위한 값보다 작을 때
			if(GameData.instance.helmet.value < this.raceData.helmet)
			{
				// 강제 확인 팝업을 보여줌
				UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Helmet is low.", () =>
				{
					UI.Show<UI_PurchaseHelmet>(); // 헬멧 구매 UI를 보여줌
				}, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);

				// A race the player cannot afford stops here without spending anything or loading
				// a scene.
				return; // 리턴
			}


			// PlayerPrefs 저장 시도를 함
			PlayerPrefsTool.Save(() =>
			{
				// 세계 신기록 레이스일 때
				if(this.raceType == GameData.RaceType.WorldRecord)
				{
					// 세계 신기록 값 및 시간을 초기화함
					GameData.instance.worldRecord.value = 0;

					// One daily try is spent, and the state is then refreshed so isDayTry reflects
					// the new count.
					--GameData.instance.worldRecord.dayTry; // 세계 신기록 레이스 엔트리 감소
					GameData.instance.worldRecord.UpdateDayTry();
				}


				GameData.instance.helmet.value -= this.raceData.helmet; // 헬멧 값 감소
				GameData.instance.helmet.UpdateCharge(); // 헬멧 충전을 갱신함


				// 리턴
				return true;
			});
		}


		// 시작 함수가 존재할 때
		if(onStart != null)
		{
			onStart(); // 시작 함수
		}


		// This runs after onStart and before the scene load, so the rider is ready when the track
		// opens.
		GameData.instance.selectRider.ReadyPlayMotion(); // 레이스 시작 직장 모션을 재생준비를 함


		// 레벨을 로드함
		Application.LoadLevel("InGame - " + this.raceData.mapName);
	}
}
