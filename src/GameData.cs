/*
 * Holds the game's designer-authored tables (campaigns, motorbikes, riders, suits, helmets, engine
 * oils, tires, events, localization and store prices) together with the player's saved progress,
 * all in one ScriptableObject reached through the static instance property. Progress lives in
 * PlayerPrefsTool under a category string built from the logged-in ID, so every Load* and Save*
 * helper sets that category before reading or writing. Load first calls Initialize(true) to reset
 * everything to first-run defaults and then reads each section, leaving defaults wherever nothing
 * was saved. Save does nothing until Load has run, and then writes every section inside one
 * PlayerPrefsTool.Save batch. The selected motorbike, rider, suit and helmet are each kept as an
 * index plus a created object, and setting an index rebuilds that object and attaches suit and
 * helmet to the current rider.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

/// <summary>
/// Fields marked NonSerialized are runtime state that Initialize and Load rebuild, while the rest
/// is authored in the asset; the purchase lists are serialized but are cleared and refilled from
/// PlayerPrefs by Initialize and Load.
/// </summary>
public class GameData : EasyScriptableObject<GameData> {
	#region Reference Class
	/// <summary>
	/// One class tier of campaigns split into three lists; its NonSerialized counters are not
	/// stored anywhere and are only meaningful after Research or ResearchEnable has run on the
	/// current star values.
	/// </summary>
	[System.Serializable]
	public class CampaignGroupData {
		[Tooltip("클래스")] public string class_;
		[Tooltip("이미지")] public Texture2D[] images;
		[Tooltip("아마추어들")] public CampaignData[] amateurs;
		[Tooltip("프로들")] public CampaignData[] pros;
		[Tooltip("챔피언쉽들")] public CampaignData[] championships;
		/// <summary>
		/// Each campaign's star value means: -1 locked, 0 unlocked but not cleared, and a positive
		/// number is the stars earned; the counters below summarise that across the tiers.
		/// </summary>
		[System.NonSerialized] public bool isEnable;
		[System.NonSerialized] public int starCount;
		[System.NonSerialized] public int completeCount;
		[System.NonSerialized] public bool isAmateurEnable;
		[System.NonSerialized] public int amateurStarCount;
		[System.NonSerialized] public int amateurCompleteCount;
		[System.NonSerialized] public bool isProEnable;
		[System.NonSerialized] public int proStarCount;
		[System.NonSerialized] public int proCompleteCount;
		[System.NonSerialized] public bool isChampionshipEnable;
		[System.NonSerialized] public int championshipStarCount;
		[System.NonSerialized] public int championshipCompleteCount;
		
		/// <summary>
		/// Recomputes every flag and counter from the star values. Example: amateurs with stars {2,
		/// 0, -1} give isAmateurEnable true, amateurStarCount 2 and amateurCompleteCount 1, and the
		/// locked entry adds nothing. isEnable, starCount and completeCount are reset once here and
		/// keep summing across all three tiers, while each tier's own fields are reset just before
		/// that tier's loop.
		/// </summary>
		public void Research () {
			this.isEnable = false;
			this.starCount = 0;
			this.completeCount = 0;
			this.isAmateurEnable = false;
			this.amateurStarCount = 0;
			this.amateurCompleteCount = 0;
			foreach (CampaignData campaignData in this.amateurs) {
				if (campaignData.star != -1) {
					this.isEnable = true;
					this.starCount += campaignData.star;
					this.isAmateurEnable = true;
					this.amateurStarCount += campaignData.star;
					// Only a positive star count counts as completed, so an unlocked campaign with
					// 0 stars adds to the enable flags but not to any complete count.
					if (campaignData.star > 0) {
						this.completeCount++;
						this.amateurCompleteCount++;
					}
				}
			}
			this.isProEnable = false;
			this.proStarCount = 0;
			this.proCompleteCount = 0;
			foreach (CampaignData campaignData in this.pros) {
				if (campaignData.star != -1) {
					this.isEnable = true;
					this.starCount += campaignData.star;
					this.isProEnable = true;
					this.proStarCount += campaignData.star;
					if (campaignData.star > 0) {
						this.completeCount++;
						this.proCompleteCount++;
					}
				}
			}
			this.isChampionshipEnable = false;
			this.championshipStarCount = 0;
			this.championshipCompleteCount = 0;
			foreach (CampaignData campaignData in this.championships) {
				if (campaignData.star != -1) {
					this.isEnable = true;
					this.starCount += campaignData.star;
					this.isChampionshipEnable = true;
					this.championshipStarCount += campaignData.star;
					if (campaignData.star > 0) {
						this.completeCount++;
						this.championshipCompleteCount++;
					}
				}
			}
		}
		/// <summary>
		/// Cheaper check that stops at the first unlocked campaign in any tier and returns true. It
		/// writes only isEnable and leaves the star counts, complete counts and per-tier flags as
		/// they were. lastOpenCampaignGroupIndex relies on it.
		/// </summary>
		public bool ResearchOnlyEnable () {
			this.isEnable = false;
			foreach (CampaignData campaignData in this.amateurs) {
				if (campaignData.star != -1) {
					this.isEnable = true;
					return true;
				}
			}
			foreach (CampaignData campaignData in this.pros) {
				if (campaignData.star != -1) {
					this.isEnable = true;
					return true;
				}
			}
			foreach (CampaignData campaignData in this.championships) {
				if (campaignData.star != -1) {
					this.isEnable = true;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Like ResearchOnlyEnable, but every tier is checked so each tier's flag can be set. The
		/// per-tier flags are only ever set to true here and are never reset first, so they keep
		/// any true value left by an earlier Research call.
		/// </summary>
		public  bool ResearchEnable () {
			this.isEnable = false;
			foreach (CampaignData campaignData in this.amateurs) {
				if (campaignData.star != -1) {
					this.isEnable = true;
					this.isAmateurEnable = true;
					break;
				}
			}
			foreach (CampaignData campaignData in this.pros) {
				if (campaignData.star != -1) {
					this.isEnable = true;
					this.isProEnable = true;
					break;
				}
			}
			foreach (CampaignData campaignData in this.championships) {
				if (campaignData.star != -1) {
					this.isEnable = true;
					this.isChampionshipEnable = true;
					break;
				}
			}
			return this.isEnable;
		}
	}
	/// <summary>
	/// A RaceData with coin and experience rewards; the inherited star field carries the saved
	/// campaign progress.
	/// </summary>
	[System.Serializable]
	public class CampaignData : RaceData {
		[Tooltip("보상 경험치")] public int rewardExperience;
		[Tooltip("보상 1위 코인")] public int reward1PositionCoin;
		[Tooltip("보상 2위 코인")] public int reward2PositionCoin;
		[Tooltip("보상 3위 코인")] public int reward3PositionCoin;
		[Tooltip("보상 나머지 순위 코인")] public int rewardElsePositionCoin;
		[Tooltip("보상 완료 코인")] public int rewardClearCoin;
	}
	/// <summary>
	/// Oil reward table: oils holds 100 precomputed values that InitializeCampaign refills, and it
	/// is NonSerialized, so it is rebuilt on every Initialize rather than stored.
	/// </summary>
	[System.Serializable]
	public class CampaignETCRewardData {
		[Tooltip("오일")] public intMinMax oil = new intMinMax(1, 5);
		[System.NonSerialized] public int[] oils = new int[100];
		
		/// <summary>
		/// Random.Range with int arguments excludes the upper bound, so the index is 0 to 99 and
		/// each slot is equally likely. With the table InitializeCampaign builds, that gives 5 oil
		/// 3% of the time, 4 oil 7%, 3 oil 20%, 2 oil 30% and 1 oil 40%.
		/// </summary>
		public int randomOil {
			get {
				return this.oils[Random.Range(0, 100)];
			}
		}
	}
	/// <summary>
	/// A coin shop entry; BuildShowCoinDatas copies the non-advertise entries into showCoinDatas.
	/// </summary>
	[System.Serializable]
	public class CoinData {
		[Tooltip("이름")] public string name;
		[Tooltip("프리샷 스프라이트 이름")] public string preshotSpriteName;
		[Tooltip("프리샷 스프라이트 크기")] public int preshotSpriteSize;
		[Tooltip("광고")] public bool advertise;
		[Tooltip("오일 가격")] public int oil;
		[Tooltip("획득 코인")] public int takeCoin;
	}
	public enum EventCategory {
		All,
		Purchase,
		Upgrade,
		Campaign,
		Mileage,
		Level
	}
	/// <summary>
	/// SaveEvent stores each state as its integer value, one digit per event, and SortEventDatas
	/// ranks states by those numbers, so the member order is part of both the save format and the
	/// sort.
	/// </summary>
	public enum EventState {
		None,		// 이벤트 달성 불가
		Reward,		// 이벤트 달성 상태지만 보상을 받지 않은 상태
		Achieve		// 이벤트 달성 상태, 보상을 받은 상태
	}
	/// <summary>
	/// ResearchEvent turns each check into a progress ratio. The three Campaign*Clear checks
	/// compare against the tier's campaign count, not against EventData.value.
	/// </summary>
	public enum EventCheck {
		None,
		CampaignStar,				// 특정 클래스의 캠페인 별의 합이 값보다 크거나 같을 때
		CampaignAmateurClear,		// 특정 클래스의 아마추어 캠페인 완료 개수의 합이 값보다 크거나 같을 때
		CampaignProClear,			// 특정 클래스의 프로 캠페인 완료 개수의 합이 값보다 크거나 같을 때
		CampaignChampionshipClear,	// 특정 클래스의 챔피언쉽 캠페인 완료 개수의 합이 값보다 크거나 같을 때
		Mileage,					// 내 주행거리의 합이 값보다 크거나 같을 때
		Level						// 레벨이 값보다 크거나 같을 때
	}
	/// <summary>
	/// Sets the argument order localizeTitle passes to string.Format.
	/// </summary>
	public enum EventTitleFormat {
		None,			// Display Text as it is.
		ClassValue,		// ex) [class] [value] Achieve
		ValueClass		// ex) [value] the [class] Cup
	}
	/// <summary>
	/// One achievement-style event. state is saved through SaveEvent, while complete is recomputed
	/// by ResearchEvent and is never stored.
	/// </summary>
	[System.Serializable]
	public class EventData {
		[Tooltip("이름")] public string name;
		[Tooltip("인덱스")] public int index;
		[Tooltip("카테고리")] public EventCategory category;
		[Tooltip("상태")] public EventState state;
		
		[Tooltip("타이틀")] public string title;
		[Tooltip("타이틀 형식")] public EventTitleFormat titleFormat;
		[Tooltip("검사")] public EventCheck check;
		[Tooltip("클래스")] public string class_;
		[Tooltip("값")] public int value;
		[Tooltip("보상 코인")] public int rewardCoin;
		[Tooltip("보상 오일")] public int rewardOil;
		[Tooltip("GooglePlayGames ID")] public string googlePlayGamesID;
		[Tooltip("AppleGameCenter ID")] public string appleGameCenterID;
		
		/// <summary>
		/// Progress ratio in which 1 or more means reached. It is set back to 0 once the event
		/// moves to Reward, so a rewarded event never passes the ResearchEvent threshold again.
		/// </summary>
		[System.NonSerialized, Tooltip("완성률")] public float complete;
		
		
		/// <summary>
		/// Uses title as a localization key and fills its placeholders. ClassValue puts class_ in
		/// {0} and the value in {1}, and ValueClass swaps them. A Mileage check formats the value
		/// through ToLocalizeDistanceString with a divisor of 1000; other checks use "N0" grouping,
		/// so 12000 becomes "12,000" under an English culture. Unknown formats fall through to the
		/// None branch.
		/// </summary>
		public string localizeTitle {
			get {
				switch (this.titleFormat) {
				default:
				case EventTitleFormat.None:
					return Localization.Get(this.title);
				case EventTitleFormat.ClassValue:
					return string.Format(Localization.Get(this.title), class_, this.check == EventCheck.Mileage ? GameEnvironment.instance.ToLocalizeDistanceString(this.value, 1000d, true) : this.value.ToString("N0"));
				case EventTitleFormat.ValueClass:
					return string.Format(Localization.Get(this.title), this.check == EventCheck.Mileage ? GameEnvironment.instance.ToLocalizeDistanceString(this.value, 1000d, true) : this.value.ToString("N0"), class_);
				}
			}
		}
		/// <summary>
		/// The test game-center type shares the Google Play Games ID; any service type not listed
		/// gives null.
		/// </summary>
		public string gameServiceID {
			get {
				switch (GameServiceHelper.gameServiceType) {
				case GameServiceHelper.GameServiceType.TestGameCenter:
				case GameServiceHelper.GameServiceType.GooglePlayGames:
					return this.googlePlayGamesID;
				case GameServiceHelper.GameServiceType.ApplGameCenter:
					return this.appleGameCenterID;
				}
				return null;
			}
		}
	}
	/// <summary>
	/// An owned helmet. Only ID is persisted; dataIndex is looked up in the full helmetDatas array
	/// on construction (-1 when the ID is absent) and is used to sort the owned list.
	/// </summary>
	[System.Serializable]
	public class PurchaseHelmet {
		public int ID = -1;
		[System.NonSerialized] public int dataIndex = -1;

		public PurchaseHelmet (int ID) {
			this.ID = ID;

			this.dataIndex = GameData.instance.GetHelmetDataIndex(ID);
		}
	}
	/// <summary>
	/// Store price strings for one language; SetInappPurchase picks the matching instance for the
	/// current store type.
	/// </summary>
	[System.Serializable]
	public class InappPurchaseData {
		[System.Serializable]
		public class ItemPrice {
			[Tooltip("아이템")] public string item;
			[Tooltip("가격")] public string price;
		}

		[Tooltip("언어")] public string language;
		[Tooltip("아이템 가격들")] public ItemPrice[] itemPrices;

		/// <summary>
		/// Linear search by item name; the first match wins, and null means the item has no price
		/// for this language.
		/// </summary>
		public string GetPrice (string item) {
			foreach (ItemPrice itemPrice in itemPrices) {
				if (itemPrice.item == item) {
					return itemPrice.price;
				}
			}
			return null;
		}
	}
	/// <summary>
	/// Two lap-time leaderboards for one map key, each kept sorted from fastest to slowest and
	/// holding at most LAP_TIME_MAX_COUNT entries. The whole object is saved as the text produced
	/// by ToSaveString.
	/// </summary>
	public class LapTimeData {
		public List<ResultBoard.LapTime> totalLapTimes = new List<ResultBoard.LapTime>();
		public List<ResultBoard.LapTime> bestLapTimes = new List<ResultBoard.LapTime>();

		/// <summary>
		/// totalLapTimes 에 랩타임을 집어넣는다.
		/// </summary>
		/// <returns>삽입된 인덱스</returns>
		/// <param name="lapTime">Lap time.</param>
		public int PutTotalTime (ResultBoard.LapTime lapTime) {
			// Finds the first entry strictly slower than the new time, so a tie is placed after
			// existing equal times. A position of LAP_TIME_MAX_COUNT or more means the time does
			// not make the list, and -1 is returned. Example: with 10 times and a new time that
			// beats entry 3, a copy is inserted at 3, the list briefly has 11 entries,
			// RemoveAt(10) drops the old slowest, and 3 is returned.
			int count = this.totalLapTimes.Count;
			int index = 0;
			for (; index < count; index++) {
				if (this.totalLapTimes[index].time > lapTime.time)
					break;
			}
			if (index >= LAP_TIME_MAX_COUNT)
				return -1;

			this.totalLapTimes.Insert(index, new ResultBoard.LapTime().Copy(lapTime));
			// count is the length before the insert, so when the list was already full, index
			// count is exactly the entry pushed off the end.
			if (count >= LAP_TIME_MAX_COUNT)
				this.totalLapTimes.RemoveAt(count);
			return index;
		}
		/// <summary>
		/// bestLapTimes 에 랩타임을 집어넣는다.
		/// </summary>
		/// <returns>삽입된 인덱스</returns>
		/// <param name="lapTime">Lap time.</param>
		public int PutBestTime (ResultBoard.LapTime lapTime) {
			// Same insert-and-trim algorithm as PutTotalTime, applied to bestLapTimes.
			int count = this.bestLapTimes.Count;
			int index = 0;
			for (; index < count; index++) {
				if (this.bestLapTimes[index].time > lapTime.time)
					break;
			}
			if (index >= LAP_TIME_MAX_COUNT)
				return -1;
			
			this.bestLapTimes.Insert(index, new ResultBoard.LapTime().Copy(lapTime));
			if (count >= LAP_TIME_MAX_COUNT)
				this.bestLapTimes.RemoveAt(count);
			return index;
		}

		/// <summary>
		/// s 를 파싱해서 totalLapTimes 와 bestLapTimes 를 준비한다.
		/// </summary>
		/// <param name="s">S.</param>
		public void ParseSaveString (string s) {
			// Expects "t1 t2 ...&b1 b2 ...", with total times before '&' and best times after,
			// separated by spaces. Both lists are cleared first, so a null or empty string, or one
			// without '&', leaves them empty, and any parse exception clears both again rather
			// than leaving half a list. Entries are added in the order written, with no re-sorting
			// or capping.
			try {
				this.totalLapTimes.Clear();
				this.bestLapTimes.Clear();

				if (string.IsNullOrEmpty(s))
					return;

				// Only the first two parts after splitting on '&' are read; anything after a
				// second '&' is ignored.
				string[] strs1 = s.Split('&');
				if (strs1.Length < 2)
					return;
				
				if (!string.IsNullOrEmpty(strs1[0])) {
					string[] strs2 = strs1[0].Split(' ');
					foreach (string str in strs2) {
						if (string.IsNullOrEmpty(str))
							continue;
						this.totalLapTimes.Add(new ResultBoard.LapTime(float.Parse(str)));
					}
				}
				if (!string.IsNullOrEmpty(strs1[1])) {
					string[] strs2 = strs1[1].Split(' ');
					foreach (string str in strs2) {
						if (string.IsNullOrEmpty(str))
							continue;
						this.bestLapTimes.Add(new ResultBoard.LapTime(float.Parse(str)));
					}
				}
			} catch {
				this.totalLapTimes.Clear();
				this.bestLapTimes.Clear();
			}
		}
		/// <summary>
		/// Builds the format ParseSaveString reads. The shared StringBuilderTool buffer is reused
		/// for the second list, so the first list is turned into a string before the buffer is
		/// emptied. Example: totals {61.2, 63.5} and best {30.1} give "61.2 63.5&amp;30.1", and two
		/// empty lists give "&amp;".
		/// </summary>
		public string ToSaveString () {
			StringBuilderTool.Empty();
			foreach (ResultBoard.LapTime lapTime in this.totalLapTimes) {
				StringBuilderTool.sb.Append(lapTime.time).Append(' ');
			}
			string _totalLapTimes = stringTool.RemoveLastChars(StringBuilderTool.sb.ToString(), ' ');
			
			StringBuilderTool.Empty();
			foreach (ResultBoard.LapTime lapTime in this.bestLapTimes) {
				StringBuilderTool.sb.Append(lapTime.time).Append(' ');
			}
			string _bestLapTimes = stringTool.RemoveLastChars(StringBuilderTool.sb.ToString(), ' ');
			
			return StringBuilderTool.empty.Append(_totalLapTimes).Append('&').Append(_bestLapTimes).ToString();
		}
	}
	/// <summary>
	/// Per-language settings chosen by SetLocalize; speedUnit and helpMailURL on GameData fall back
	/// to their defaults when no entry is chosen.
	/// </summary>
	[System.Serializable]
	public class LocalizeData {
		public string language;
		public string showText;
		#region GameSetting.csparam
		public GameSetting.SpeedUnit speedUnit;
		public string helpMailURL;
		#endregion
	}
	/// <summary>
	/// Per-class stat range from the start value to the end value; each diff property is end minus
	/// start, e.g. beginSpeed 100 and endSpeed 130 give diffSpeed 30.
	/// </summary>
	[System.Serializable]
	public class MotorbikeUpgradeSetupData {
		[Tooltip("클래스")] public string class_;
		[Tooltip("시작 속도")] public float beginSpeed;
		[Tooltip("끝 속도")] public float endSpeed;
		[Tooltip("시작 토크")] public float beginTorque;
		[Tooltip("끝 토크")] public float endTorque;
		[Tooltip("시작 커브")] public float beginCurve;
		[Tooltip("끝 커브")] public float endCurve;
		[Tooltip("시작 브레이크")] public float beginBrake;
		[Tooltip("끝 브레이크")] public float endBrake;

		public float diffSpeed {
			get {
				return this.endSpeed - this.beginSpeed;
			}
		}
		public float diffTorque {
			get {
				return this.endTorque - this.beginTorque;
			}
		}
		public float diffCurve {
			get {
				return this.endCurve - this.beginCurve;
			}
		}
		public float diffBrake {
			get {
				return this.endBrake - this.beginBrake;
			}
		}
	}
	/// <summary>
	/// An owned motorbike with its persisted counters and upgrade levels. data, engineOilData and
	/// tireData are resolved from the IDs in the constructors and are not saved.
	/// </summary>
	[System.Serializable]
	public class PurchaseMotorbike {
		public int ID = -1;
		[System.NonSerialized] public int dataIndex = -1;
		[System.NonSerialized] public MotorbikeData data;

		public int mileage;
		public int engineOilID = -1;
		[System.NonSerialized] public PerformanceData engineOilData;
		public int mileageAfterEngineOilChange;
		public int tireID = -1;
		[System.NonSerialized] public PerformanceData tireData;
		public int mileageAfterTireChange;

		public int upgradeSpeedLevel;
		public int upgradeTorqueLevel;
		public int upgradeCurveLevel;
		public int upgradeBrakeLevel;

		/// <summary>
		/// Constructor for a new purchase: mileage counters and upgrade levels start at 0. ID must
		/// exist in motorbikeDatas, because dataIndex is used directly as an array index and -1
		/// would throw.
		/// </summary>
		public PurchaseMotorbike (int ID, int engineOilID, int tireID) {
			this.ID = ID;
			this.dataIndex = GameData.instance.GetMotorbikeDataIndex(ID);
			this.data = GameData.instance.motorbikeDatas[this.dataIndex];

			this.mileage = 0;
			this.engineOilID = engineOilID;
			this.engineOilData = GameData.instance.GetEngineOilData(engineOilID);
			this.mileageAfterEngineOilChange = 0;
			this.tireID = tireID;
			this.tireData = GameData.instance.GetTireData(tireID);
			this.mileageAfterTireChange = 0;

			this.upgradeSpeedLevel = 0;
			this.upgradeTorqueLevel = 0;
			this.upgradeCurveLevel = 0;
			this.upgradeBrakeLevel = 0;
		}
		/// <summary>
		/// Constructor used by LoadMotorbike to restore every saved field. It resolves the same
		/// data references as the purchase constructor, so the same ID precondition holds.
		/// </summary>
		public PurchaseMotorbike (int ID, int mileage, int engineOilID, int mileageAfterEngineOilChange, int tireID, int mileageAfterTireChange, int upgradeSpeedLevel, int upgradeTorqueLevel, int upgradeCurveLevel, int upgradeBrakeLevel) {
			this.ID = ID;
			this.dataIndex = GameData.instance.GetMotorbikeDataIndex(ID);
			this.data = GameData.instance.motorbikeDatas[this.dataIndex];

			this.mileage = mileage;
			this.engineOilID = engineOilID;
			this.engineOilData = GameData.instance.GetEngineOilData(engineOilID);
			this.mileageAfterEngineOilChange = mileageAfterEngineOilChange;
			this.tireID = tireID;
			this.tireData = GameData.instance.GetTireData(tireID);
			this.mileageAfterTireChange = mileageAfterTireChange;
			
			this.upgradeSpeedLevel = upgradeSpeedLevel;
			this.upgradeTorqueLevel = upgradeTorqueLevel;
			this.upgradeCurveLevel = upgradeCurveLevel;
			this.upgradeBrakeLevel = upgradeBrakeLevel;
		}

		/// <summary>
		/// Share of the engine oil's mileage already used, between 0 and 1. Example: 1500 driven
		/// against an oil mileage of 2000 gives 0.75, and 2500 driven is clamped to 1. A count of 0
		/// or less returns 0 without dividing.
		/// </summary>
		public float useEngineOilRatio {
			get {
				if (this.mileageAfterEngineOilChange <= 0) {
					return 0;
				} else {
					float ratio = (float)this.mileageAfterEngineOilChange / (float)this.engineOilData.mileage;
					return ratio > 1f ? 1f : ratio;
				}
			}
		}
		/// <summary>
		/// engine oil percent ratio.
		/// </summary>
		/// <returns></returns>
		public float engineOilConditionRatio {
			// Remaining oil condition; 0.75 used gives 0.25.
			get {
				return 1f - this.useEngineOilRatio;
			}
		}
		/// <summary>
		/// Same calculation as useEngineOilRatio, using the tire's mileage and the distance driven
		/// since the last tire change.
		/// </summary>
		public float useTireRatio {
			get {
				if (this.mileageAfterTireChange <= 0) {
					return 0;
				} else {
					float ratio = (float)this.mileageAfterTireChange / (float)this.tireData.mileage;
					return ratio > 1f ? 1f : ratio;
				}
			}
		}
		/// <summary>
		/// tire percent ratio.
		/// </summary>
		/// <returns></returns>
		public float tireConditionRatio {
			// Remaining tire condition, the complement of useTireRatio.
			get {
				return 1f - this.useTireRatio;
			}
		}
	}
	/// <summary>
	/// An oil shop product. try_ is the number of purchases left and maxTry -1 marks an unlimited
	/// product; unlimited products are skipped by LoadOil and SaveOil and are never decremented by
	/// TakeOil.
	/// </summary>
	[System.Serializable]
	public class OilData {
		[Tooltip("이름")] public string name;
		[Tooltip("스페셜 배지")] public bool specialBadge;
		[Tooltip("프리샷 스프라이트 이름")] public string preshotSpriteName;
		[Tooltip("프리샷 스프라이트 크기")] public int preshotSpriteSize;
		[Tooltip("타이틀")] public string title;
		[Tooltip("내용")] [Multiline] public string contents;
		[Tooltip("광고")] public bool advertise;
		[Tooltip("획득 오일")] public int takeOil;
		[Tooltip("시도")] public int try_;
		[Tooltip("Google In-app Billing 아이템")] public string googleInappBillingItem;
		[Tooltip("Apple In-app Purchase 아이템")] public string appleInappPurchaseItem;
		[Tooltip("IGAWorks Adbrix Buy 이름")] public string IGAWorksAdbrixBuyName;
		[Tooltip("IGAWorks Adbrix Retention 이름")] public string IGAWorksAdbrixRetentionName;
		[Tooltip("레벨")] public intMinMax level = new intMinMax(0, 0);
		[Tooltip("프레임 색")] public Color frameColor = ColorTool.white;
		[Tooltip("최대 시도")] public int maxTry = -1;
		[Tooltip("플랫폼")] public Platform platform = Platform.All;

		/// <summary>
		/// Same store mapping as elsewhere: the test type uses the Google item and any unlisted
		/// type gives null.
		/// </summary>
		public string inappPurchaseItem {
			get {
				switch (InappPurchaseHelper.inappPurchaseType) {
				case InappPurchaseHelper.InappPurchaseType.TestInappPurchase:
				case InappPurchaseHelper.InappPurchaseType.GoogleInappBilling:
					return this.googleInappBillingItem;
				case InappPurchaseHelper.InappPurchaseType.AppleInappPurchase:
					return this.appleInappPurchaseItem;
				}
				return null;
			}
		}
	}
	[System.Serializable]
	public class PlayHelmetData {
		[Tooltip("이름")] public string name;
		[Tooltip("프리샷 스프라이트 이름")] public string preshotSpriteName;
		[Tooltip("프리샷 스프라이트 크기")] public int preshotSpriteSize;
		[Tooltip("광고")] public bool advertise;
		[Tooltip("오일 가격")] public int oil;
		[Tooltip("획득 헬멧")] public int takeHelmet;
	}
	/// <summary>
	/// Practice의 세팅값들
	/// </summary>
	[System.Serializable]
	public class PracticeData : RaceData {
		/// <summary>
		/// The settings inherited from RaceData apply; newProduct is a flag set per practice entry.
		/// </summary>
		[Tooltip("새로운 제품")] public bool newProduct;
	}
	/// <summary>
	/// Practice의 보상값들
	/// </summary>
	[System.Serializable]
	public class PracticeRewardData {
		/// <summary>
		/// The intMinMax fields give a range of upgrade pieces rather than a fixed count.
		/// </summary>
		[Tooltip("경험치")] public int experience;
		[Tooltip("코인")] public int coin;
		[Tooltip("업그레이드 조각")] public intMinMax upgradePiece;
		[Tooltip("새로운 기록 경험치")] public int newRecordExperience;
		[Tooltip("새로운 기록 코인")] public int newRecordCoin;
		[Tooltip("새로운 기록 업그레이드 조각")] public intMinMax newRecordUpgradePiece;
	}
	/// <summary>
	/// GetLapTimeData(RaceType, string) uses the member name as a prefix in the lap-time key.
	/// </summary>
	public enum RaceType {
		Campaign,		// 캠페인, 리플레이 데이터가 기록됨.
		WorldRecord,	// 월드레코드, 리플레이 데이터가 기록됨.
		Practice		// 연습
	}
	public enum RaceRule {
		Free,			// 자유 미션 (비포함: 1등만, 포함: 모든 순위)
		NPC,			// NPC 경쟁 미션 (비포함: 1~3등만, 포함: 모든 순위)
		TimeAttack		// 타임 어택 미션 (무조건 포함)
	}
	/// <summary>
	/// Shared race setup for campaign, practice and world-record entries.
	/// </summary>
	[System.Serializable]
	public class RaceData {
		[Tooltip("타이틀")] public string title;
		[Tooltip("레벨")] public int level = 0;
		[Tooltip("클래스")] public string class_;
		[Tooltip("헬멧")] public int helmet = 1;
		[Tooltip("별점")] public int star = 0;
		[Tooltip("맵 이름")] public string mapName;
		[Tooltip("레이스 규칙")] public RaceRule raceRule = RaceRule.NPC;
		[Tooltip("랩 수")] public int lapCount = 2;
		[Tooltip("플레이어 수")] public int playerCount = GameData.PLAYER_MAX_COUNT;
		[Tooltip("AI 클래스")] public string AIClass;
		[Tooltip("AI 레벨")] public float AILevel = -1;

		/// <summary>
		/// Copies only the fields declared here. Subclass fields such as campaign rewards,
		/// newProduct or service IDs are not copied.
		/// </summary>
		public void Copy (RaceData data) {
			this.title = data.title;
			this.level = data.level;
			this.class_ = data.class_;
			this.helmet = data.helmet;
			this.star = data.star;
			this.mapName = data.mapName;
			this.raceRule = data.raceRule;
			this.lapCount = data.lapCount;
			this.playerCount = data.playerCount;
			
			this.AIClass = data.AIClass;
			this.AILevel = data.AILevel;
		}
	}
	/// <summary>
	/// Read by GetTimeScale, which maps torque inside torqueRange to a time scale between 1 and
	/// maxTimeScale.
	/// </summary>
	[System.Serializable]
	public class GameSpeedData {
		[Tooltip("토크 범위")] public floatMinMax torqueRange;
		[Tooltip("최대 스케일")] public float maxTimeScale = 1f;
	}
	/// <summary>
	/// Per-map AI tuning found by an exact mapName match in GetMapAIBalanceData.
	/// </summary>
	[System.Serializable]
	public class MapAIBalanceData {
		[Tooltip("맵 이름")] public string mapName;
		[Tooltip("커브 최대 속도 보상, 값이 클 수록 코너를 빠르고 넓게 사용")] public float cornerTopSpeedOffset;
		[Tooltip("최고 속도 보상")] public float topSpeedOffset;
		[Tooltip("토크 보상")] public float torqueOffset;
		[Tooltip("커브 저항 보상")] public float curveResistanceOffset;
		[Tooltip("브레이크 토크 보상")] public float brakeTorqueOffset;
		[Tooltip("커스텀 AI 따라가기 데이터")] public bool customAIFollowData;
		[Tooltip("AI 따라가기 정면 데이터")] public AIController.FollowData AIFollowFrontData;
		[Tooltip("AI 따라가기 후면 데이터")] public AIController.FollowData AIFollowBackwardData;
	}
	/// <summary>
	/// Indexed by race position through GetMapAIPositionBalanceData, so the array order follows
	/// positions starting at 0.
	/// </summary>
	[System.Serializable]
	public class MapAIPositionBalanceData {
		[Tooltip("이름")] public string name;
		[Tooltip("업그레이드")] public floatMinMax upgrade;
	}
	/// <summary>
	/// Same pattern as PurchaseHelmet: only ID is saved, and dataIndex indexes riderDatas for
	/// sorting.
	/// </summary>
	[System.Serializable]
	public class PurchaseRider {
		public int ID = -1;
		[System.NonSerialized] public int dataIndex = -1;

		public PurchaseRider (int ID) {
			this.ID = ID;

			this.dataIndex = GameData.instance.GetRiderDataIndex(ID);
		}
	}
	/// <summary>
	/// Same pattern for suits, with dataIndex indexing suitDatas.
	/// </summary>
	[System.Serializable]
	public class PurchaseSuit {
		public int ID = -1;
		[System.NonSerialized] public int dataIndex = -1;

		public PurchaseSuit (int ID) {
			this.ID = ID;

			this.dataIndex = GameData.instance.GetSuitDataIndex(ID);
		}
	}
	[System.Serializable]
	public class UpgradePieceData {
		[Tooltip("이름")] public string name;
		[Tooltip("프리샷 스프라이트 이름")] public string preshotSpriteName;
		[Tooltip("프리샷 스프라이트 색")] public Color preshotSpriteColor = ColorTool.white;
		[Tooltip("설명1")] [Multiline] public string contents;
		[Tooltip("업그레이드 조각")] public intMinMax upgradePiece;
		[Tooltip("광고")] public bool advertise;
		[Tooltip("코인 가격")] public int coin = 1;
		[Tooltip("오일 가격")] public int oil = 1;
	}
	/// <summary>
	/// WorldRecord의 세팅값들
	/// </summary>
	[System.Serializable]
	public class WorldRecordData : RaceData {
		/// <summary>
		/// Same flag as PracticeData, plus per-service leaderboard IDs chosen through
		/// gameServiceID.
		/// </summary>
		[Tooltip("새로운 제품")] public bool newProduct;
		[Tooltip("GooglePlayGames ID")] public string googlePlayGamesID;
		[Tooltip("AppleGameCenter ID")] public string appleGameCenterID;
		
		/// <summary>
		/// Created by InitializeWorldRecord from gameServiceID on every Initialize, not saved.
		/// </summary>
		[System.NonSerialized, Tooltip("리더보드")] public LeaderboardHelper.Leaderboard leaderboard;
		
		/// <summary>
		/// Same service mapping as EventData.gameServiceID.
		/// </summary>
		public string gameServiceID {
			get {
				switch (GameServiceHelper.gameServiceType) {
				case GameServiceHelper.GameServiceType.TestGameCenter:
				case GameServiceHelper.GameServiceType.GooglePlayGames:
					return this.googlePlayGamesID;
				case GameServiceHelper.GameServiceType.ApplGameCenter:
					return this.appleGameCenterID;
				}
				return null;
			}
		}
	}
	/// <summary>
	/// WorldRecord의 보상값들
	/// </summary>
	[System.Serializable]
	public class WorldRecordRewardData {
		/// <summary>
		/// rank is a range of leaderboard positions that earns the given oil.
		/// </summary>
		[Tooltip("이름")] public string name;
		[Tooltip("순위")] public intMinMax rank;
		[Tooltip("오일")] public int oil;
	}
	#endregion



	#region Constant
	/// <summary>
	/// Resource path handed to LoadAsset by the instance property.
	/// </summary>
	public static readonly string ASSET_PATH = "Prefab/Manager/GameData";
	private static GameData _instance;
	// Loaded on first use, once the static fields below (PLAYER_MAX_COUNT, which RaceData reads) are set.
	public static GameData instance { get { if (_instance == null) { _instance = LoadAsset(ASSET_PATH); } return _instance; } }
	/// <summary>
	/// Fixed part of the PlayerPrefs category; BuildPlayerPrefsCategory wraps it with the optional
	/// ID.
	/// </summary>
	public static readonly string PLAYER_PREFS_CATEGORY = "GameData";

	public bool viewDefaultInspector;
	public bool setupView;
	
	/// <summary>
	/// Set true only by Load. Save returns early while it is false, so state reset by Initialize or
	/// ResetFactory is never written back until a Load has run.
	/// </summary>
	[System.NonSerialized] private bool _load = false;
	// ex) "[ID.GameData] "
	private static string _playerPrefsCategory;
	private static string _ID = string.Empty;		// 실제 로그인된 ID
	#endregion


	// Base
	public string version = "0.0.0";
	public float baseSpeedPointDiv = 150f;
	public float baseTorquePointDiv = 20f;
	public float baseCurvePointDiv = 50f;
	public float baseBrakePointDiv = 20f;
	/// <summary>
	/// Ceiling that AddMileage applies to every mileage counter; it stays below int.MaxValue
	/// (2,147,483,647), so a clamped counter still has room for the next addition.
	/// </summary>
	public static readonly int MAX_MILEAGE = 2000000000;
	
	public int versionCode;
	[Multiline] public string note;
	
	/// <summary>
	/// The static identity fields are cleared to guest values by Initialize and filled from
	/// GameServiceHelper by Load.
	/// </summary>
	public static string deviceUniqueID = string.Empty;
	public static string userName = "Guest";
	public static Texture2D userImage;
	public intItemData level;
	public intItemData experience;
	/// <summary>
	/// Experience threshold per level: level L lasts while experience is below
	/// levelExperienceDatas[L], and AddExperience walks the level upward through this array.
	/// </summary>
	public int[] levelExperienceDatas;
	public intItemData coin;
	public intItemData oil;
	public TimeItemData helmet;
	/// <summary>
	/// Filled by BuildShowCoinDatas; stays empty until that runs.
	/// </summary>
	[System.NonSerialized] public List<CoinData> showCoinDatas = new List<CoinData>();
	public intItemData mileage;
	public intItemData upgradeSpeedPiece;
	public intItemData upgradeTorquePiece;
	public intItemData upgradeCurvePiece;
	public intItemData upgradeBrakePiece;
	public TimeItemData worldRecord;
	
	public bool removeAdvertise;
	public TimeItemData oil_UpgradePieceAdvertise;
	public TimeItemData helmetAdvertise;
	public TimeItemData engineOilAdvertise;
	public TimeItemData iOS_engineOilAdvertise;
	public TimeItemData tireAdvertise;
	public TimeItemData iOS_tireAdvertise;
	public TimeItemData worldRecordAdvertise;

	/// <summary>
	/// ResearchEvent indexes this array with ClassToInt(class_), so group i must be the class whose
	/// ClassToInt value is i (C, B, A, S, SS).
	/// </summary>
	public CampaignGroupData[] campaignGroupDatas;
	public CampaignETCRewardData campaignETCRewardData;
	
	public CoinData[] coinDatas;

	public PerformanceData[] engineOilDatas;
	
	public EventData[] eventDatas;
	/// <summary>
	/// Recomputed by ResearchEvent and also increased by SetRewardEvent.
	/// </summary>
	[System.NonSerialized] public int rewardEventCount;		// 미보상 이벤트들의 합
	[System.NonSerialized] public int achieveEventCount;	// 달성 이벤트들의 합
	/// <summary>
	/// ResearchEvent and SetRewardEvent only add to this list; neither clears it.
	/// </summary>
	[System.NonSerialized] public List<EventData> showRewardEventDatas = new List<EventData>();	// 미보상 이벤트들

	public HelmetData[] helmetDatas;
	public int DEFAULT_HELMET_ID;
	/// <summary>
	/// Built by BuildPlatformHelmetDatas. CreateHelmet, CreateRandomHelmet and newHelmetID search
	/// this list, while GetHelmetDataIndex searches the full helmetDatas.
	/// </summary>
	[System.NonSerialized] public List<HelmetData> platformHelmetDatas = new List<HelmetData>();
	[SerializeField] private List<PurchaseHelmet> _purchaseHelmets = new List<PurchaseHelmet>();
	public List<PurchaseHelmet> purchaseHelmets {
		get {
			return this._purchaseHelmets;
		}
	}
	/// <summary>
	/// AddPurchaseHelmet writes this backing field directly after re-sorting, so the selection
	/// follows the same object to its new index without the setter recreating the helmet.
	/// </summary>
	[System.NonSerialized] public int _selectPurchaseHelmetIndex = -1;
	[System.NonSerialized] private PurchaseHelmet _selectPurchaseHelmet;
	[System.NonSerialized] private GameObject _selectHelmet;
	/// <summary>
	/// Changing the index destroys the current helmet object, clones the chosen one and, when a
	/// rider exists, parents it to the rider.
	/// </summary>
	public int selectPurchaseHelmetIndex {
		get {
			return this._selectPurchaseHelmetIndex;
		}
		set {
			// Setting the same index returns early, so the current helmet is not destroyed and
			// recreated.
			if (this._selectPurchaseHelmetIndex == value)
				return;

			// Outside play mode the immediate destroy variant is used, since deferred destruction
			// only runs while the game is playing.
			if (this._selectHelmet != null) {
				if (Application.isPlaying)
					GameObjectTool.Destroy(this._selectHelmet);
				else
					GameObjectTool.DestroyImmediate(this._selectHelmet);
			}
			// Any out-of-range value, including -1, clears the selection.
			if (value < 0 || value >= this._purchaseHelmets.Count) {
				this._selectPurchaseHelmetIndex = -1;
				this._selectPurchaseHelmet = null;
				this._selectHelmet = null;
			} else {
				this._selectPurchaseHelmetIndex = value;
				this._selectPurchaseHelmet = this._purchaseHelmets[this._selectPurchaseHelmetIndex];
				this._selectHelmet = CreateHelmet(this._selectPurchaseHelmet.ID);
				// CreateHelmet returns null for an ID that is not in platformHelmetDatas, and the
				// selection then falls back to none.
				if (this._selectHelmet == null) {
					this._selectPurchaseHelmetIndex = -1;
					this._selectPurchaseHelmet = null;
					this._selectHelmet = null;
				} else {
					// Without a rider the new helmet stays unattached; the rider setter attaches
					// _selectHelmet later when a rider is chosen.
					if (this._selectRider != null) {
						GameObjectTool.DontDestroyOnLoad(this._selectHelmet.gameObject);
						SetHelmetToRider(this._selectRider, this._selectHelmet);
					}
				}
			}
		}
	}
	public PurchaseHelmet selectPurchaseHelmet {
		get {
			return this._selectPurchaseHelmet;
		}
	}
	public GameObject selectHelmet {
		get {
			return this._selectHelmet;
		}
	}

	public GameData.InappPurchaseData[] googleInappBillingDatas;
	public GameData.InappPurchaseData[] appleInappPurchaseDatas;
	/// <summary>
	/// Set by SetInappPurchase; stays null until that finds a language entry.
	/// </summary>
	[System.NonSerialized] public InappPurchaseData inappPurchaseData;
	public static readonly int LAP_TIME_MAX_COUNT = 10;
	/// <summary>
	/// Keys come from GetLapTimeData, e.g. "Campaign - " followed by the map name; SaveLapTime and
	/// LoadLapTime store the dictionary as newline-separated text.
	/// </summary>
	[SerializeField] private Dictionary<string, LapTimeData> _lapTimeDatas = new Dictionary<string, LapTimeData>();
	/// <summary>
	/// SaveLapTime needs its own builder because ToSaveString empties and reuses the shared
	/// StringBuilderTool buffer while the lines are being assembled.
	/// </summary>
	private static StringBuilder _sb = new StringBuilder();

	
	public List<string> countrys;
	public string androidMarketURL;
	public string iOSMarketURL;
	public Font defaultFont;
	public GameSetting.SpeedUnit defaultSpeedUnit;
	public string defaultHelpMailURL;
	public string defaultPrivacyPolicyURL;
	public string defaultFacebookURL;
	
	public LocalizeData[] localizeDatas;
	/// <summary>
	/// Set by SetLocalize; until then the speedUnit and helpMailURL properties return their
	/// defaults.
	/// </summary>
	[System.NonSerialized] public LocalizeData localizeData;

	public MotorbikeData[] motorbikeDatas;
	public MotorbikeUpgradeSetupData[] motorbikeUpgradeSetupDatas;
	public int DEFAULT_MOTORBIKE_ID;
	public int DEFAULT_ENGINE_OIL_ID;
	public int DEFAULT_TIRE_ID;
	[SerializeField] private List<PurchaseMotorbike> _purchaseMotorbikes = new List<PurchaseMotorbike>();
	public List<PurchaseMotorbike> purchaseMotorbikes {
		get {
			return this._purchaseMotorbikes;
		}
	}
	[System.NonSerialized] public int _selectPurchaseMotorbikeIndex = -1;
	[System.NonSerialized] private PurchaseMotorbike _selectPurchaseMotorbike;
	[System.NonSerialized] private MotorbikeController _selectMotorbike;
	/// <summary>
	/// Used as the default playerCount in RaceData.
	/// </summary>
	public static readonly int PLAYER_MAX_COUNT = 10;
	/// <summary>
	/// Works like the helmet setter, but the bike is created together with its tire material from
	/// the purchase's tireID and is always kept across scene loads.
	/// </summary>
	public int selectPurchaseMotorbikeIndex {
		get {
			return this._selectPurchaseMotorbikeIndex;
		}
		set {
			if (this._selectPurchaseMotorbikeIndex == value)
				return;

			if (this._selectMotorbike != null) {
				if (Application.isPlaying)
					GameObjectTool.Destroy(this._selectMotorbike.gameObject);
				else
					GameObjectTool.DestroyImmediate(this._selectMotorbike.gameObject);
			}
			if (value < 0 || value >= this._purchaseMotorbikes.Count) {
				this._selectPurchaseMotorbikeIndex = -1;
				this._selectPurchaseMotorbike = null;
				this._selectMotorbike = null;
			} else {
				this._selectPurchaseMotorbikeIndex = value;
				this._selectPurchaseMotorbike = this._purchaseMotorbikes[this._selectPurchaseMotorbikeIndex];
				this._selectMotorbike = CreateMotorbike(this._selectPurchaseMotorbike.ID, this._selectPurchaseMotorbike.tireID);
				if (this._selectMotorbike == null) {
					this._selectPurchaseMotorbikeIndex = -1;
					this._selectPurchaseMotorbike = null;
					this._selectMotorbike = null;
				} else {
					GameObjectTool.DontDestroyOnLoad(this._selectMotorbike.gameObject);
				}
			}
		}
	}
	public PurchaseMotorbike selectPurchaseMotorbike {
		get {
			return this._selectPurchaseMotorbike;
		}
	}
	public MotorbikeController selectMotorbike {
		get {
			return this._selectMotorbike;
		}
	}
	/// <summary>
	/// Pending rewards keyed by "coin", "oil" or "helmet" with a numeric value; they are saved as
	/// JSON and used up by ProcessNotifyReward.
	/// </summary>
	[System.NonSerialized] public Dictionary<string, object> notifyRewardDatas = new Dictionary<string, object>();
	/// <summary>
	/// Lets ReadNotifyReward run once after each InitializeNotifyReward.
	/// </summary>
	[System.NonSerialized] private bool _readNotifyReward = true;
	public OilData[] oilDatas;
	public PlayHelmetData[] playHelmetDatas;
	[System.NonSerialized] public List<OilData> showOilDatas = new List<OilData>();

	public PracticeData[] practiceDatas;
	public PracticeRewardData practiceRewardData;

	public GameSpeedData gameSpeedData;
	public MapAIBalanceData[] mapAIBalanceDatas;
	public MapAIPositionBalanceData[] mapAIPositionBalanceDatas;

	public RiderData[] riderDatas;
	public int DEFAULT_RIDER_ID;
	[SerializeField] private List<PurchaseRider> _purchaseRiders = new List<PurchaseRider>();
	public List<PurchaseRider> purchaseRiders {
		get {
			return this._purchaseRiders;
		}
	}
	[System.NonSerialized] public int _selectPurchaseRiderIndex = -1;
	[System.NonSerialized] private PurchaseRider _selectPurchaseRider;
	[System.NonSerialized] private RiderController _selectRider;
	/// <summary>
	/// Creates the new rider, moves the existing suit and helmet onto it, and destroys the previous
	/// rider last.
	/// </summary>
	public int selectPurchaseRiderIndex {
		get {
			return this._selectPurchaseRiderIndex;
		}
		set {
			if (this._selectPurchaseRiderIndex == value)
				return;

			// The old rider is held until the end so that SetHelmetToRider can move the helmet
			// onto the new rider first; destroying the old rider earlier would also destroy the
			// helmet parented under it.
			RiderController selectRider = this._selectRider;
			if (value < 0 || value >= this._purchaseRiders.Count) {
				this._selectPurchaseRiderIndex = -1;
				this._selectPurchaseRider = null;
				this._selectRider = null;
			} else {
				this._selectPurchaseRiderIndex = value;
				this._selectPurchaseRider = this._purchaseRiders[this._selectPurchaseRiderIndex];
				this._selectRider = CreateRider(this._selectPurchaseRider.ID);
				if (this._selectRider == null) {
					this._selectPurchaseRiderIndex = -1;
					this._selectPurchaseRider = null;
					this._selectRider = null;

					// When the rider cannot be created, suit and helmet are deselected too, and
					// the helmet setter destroys the helmet object.
					this.selectPurchaseSuitIndex = -1;
					this.selectPurchaseHelmetIndex = -1;
				} else {
					GameObjectTool.DontDestroyOnLoad(this._selectRider.gameObject);
					if (this._selectSuit != null) {
						SetSuitToRider(this._selectRider, this._selectSuit);
					}
					if (this._selectHelmet != null) {
						SetHelmetToRider(this._selectRider, this._selectHelmet);
					}
				}
			}
			if (selectRider != null) {
				if (Application.isPlaying)
					GameObjectTool.Destroy(selectRider.gameObject);
				else
					GameObjectTool.DestroyImmediate(selectRider.gameObject);
			}
		}
	}
	public PurchaseRider selectPurchaseRider {
		get {
			return this._selectPurchaseRider;
		}
	}
	public RiderController selectRider {
		get {
			return this._selectRider;
		}
	}

	public SuitData[] suitDatas;
	public int DEFAULT_SUIT_ID;
	[SerializeField] private List<PurchaseSuit> _purchaseSuits = new List<PurchaseSuit>();
	public List<PurchaseSuit> purchaseSuits {
		get {
			return this._purchaseSuits;
		}
	}
	[System.NonSerialized] public int _selectPurchaseSuitIndex = -1;
	[System.NonSerialized] private PurchaseSuit _selectPurchaseSuit;
	[System.NonSerialized] private GameObject _selectSuit;
	/// <summary>
	/// Unlike the helmet and rider setters, no object is destroyed here, because CreateSuit returns
	/// the suit prefab itself and only its material is copied onto the rider.
	/// </summary>
	public int selectPurchaseSuitIndex {
		get {
			return this._selectPurchaseSuitIndex;
		}
		set {
			if (this._selectPurchaseSuitIndex == value)
				return;
			
			if (value < 0 || value >= this._purchaseSuits.Count) {
				this._selectPurchaseSuitIndex = -1;
				this._selectPurchaseSuit = null;
				this._selectSuit = null;
			} else {
				this._selectPurchaseSuitIndex = value;
				this._selectPurchaseSuit = this._purchaseSuits[this._selectPurchaseSuitIndex];
				this._selectSuit = CreateSuit(this._selectPurchaseSuit.ID);
				if (this._selectSuit == null) {
					this._selectPurchaseSuitIndex = -1;
					this._selectPurchaseSuit = null;
					this._selectSuit = null;
				} else {
					// With no rider yet, the rider setter copies the suit material once a rider is
					// created.
					if (this._selectRider != null)
						SetSuitToRider(this._selectRider, this._selectSuit);
				}
			}
		}
	}
	public PurchaseSuit selectPurchaseSuit {
		get {
			return this._selectPurchaseSuit;
		}
	}
	public GameObject selectSuit {
		get {
			return this._selectSuit;
		}
	}
	
	public PerformanceData[] tireDatas;
	/// <summary>
	/// Largest single chunk GetRandomUpgradePieces adds to one slot per round.
	/// </summary>
	public static readonly int GET_RANDOM_UPGRADE_PIECES_ONE_TIME_ADD_LIMIT = 10;

	public UpgradePieceData[] upgradePieceDatas;
	public UpgradePieceData[] iOS_upgradePieceDatas;

	public WorldRecordData[] worldRecordDatas;
	public WorldRecordRewardData[] worldRecordRewardDatas;
	
	/// <summary>
	/// Debug용
	/// </summary>
	public bool isDifferent {
		// Checks nine counters; mileage and worldRecord are not among them, although
		// ResetDifferent does clear mileage.
		get {
			if (this.level.different != 0 ||
				this.experience.different != 0 ||
				this.coin.different != 0 ||
				this.oil.different != 0 ||
				this.helmet.different != 0 ||
				this.upgradeSpeedPiece.different != 0 ||
				this.upgradeTorquePiece.different != 0 ||
				this.upgradeCurvePiece.different != 0 ||
				this.upgradeBrakePiece.different != 0)
				return true;
			return false;
		}
	}



	
	/// <summary>
	/// Resets all in-memory state to first-run defaults without reading or writing PlayerPrefs, and
	/// switches Save off until the next Load. With destroy true, every selection is set to -1,
	/// which destroys the selected objects; with false the objects are left for the caller.
	/// </summary>
	public void Initialize (bool destroy) {
		this._load = false;
		GameRealtimeManager.instance.Alive();

		GameData.deviceUniqueID = string.Empty;
		// Setting ID rebuilds the category, so anything that runs before Load sets the real ID
		// reads and writes the guest category "[GameData] ".
		GameData.ID = string.Empty;
		GameData.userName = "Guest";
		GameData.userImage = null;
		this.level.Initialize();
		this.experience.Initialize();
		this.coin.Initialize();
		this.oil.Initialize();
		this.helmet.Initialize();
		this.mileage.Initialize();
		this.upgradeSpeedPiece.Initialize();
		this.upgradeTorquePiece.Initialize();
		this.upgradeCurvePiece.Initialize();
		this.upgradeBrakePiece.Initialize();
		this.worldRecord.Initialize();

		//this.removeAdvertise은 다른 캠페인들과는 다르게 처리해야함.
		this.oil_UpgradePieceAdvertise.Initialize();
		this.helmetAdvertise.Initialize();
		this.engineOilAdvertise.Initialize();
		this.iOS_engineOilAdvertise.Initialize();
		this.tireAdvertise.Initialize();
		this.iOS_tireAdvertise.Initialize();
		this.worldRecordAdvertise.Initialize();
		
		// Each of the four equipment lists goes back to a single default purchase.
		InitializeMotorbike(destroy);
		InitializeRider(destroy);
		InitializeSuit(destroy);
		InitializeHelmet(destroy);
		InitializeNotifyReward();
		InitializeOil();
		InitializeEvent();
		// InitializeCampaign also reshuffles the oil reward table on every call.
		InitializeCampaign();
		InitializeWorldRecord();
		InitializeLapTime();
	}
	/// <summary>
	/// Order matters. ID is set before any section is read because every Load* takes its category
	/// from playerPrefsCategory. Rider loads before suit and helmet so their setters find a rider
	/// to attach to. LoadNotifyReward runs before ReadNotifyReward so deep-link rewards merge over
	/// the saved ones. Sections with no saved data keep the Initialize defaults.
	/// </summary>
	public void Load () {
		Initialize(true);
		
		this._load = true;
		// Dashes are removed from the platform device identifier.
		GameData.deviceUniqueID = SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty);
		GameData.ID = GameServiceHelper.ID;
		GameData.userName = GameServiceHelper.userName;
		GameData.userImage = GameServiceHelper.userImage;
		this.level.Load();
		this.experience.Load();
		this.coin.Load();
		this.oil.Load();
		this.helmet.Load();
		this.mileage.Load();
		this.upgradeSpeedPiece.Load();
		this.upgradeTorquePiece.Load();
		this.upgradeCurvePiece.Load();
		this.upgradeBrakePiece.Load();
		this.worldRecord.Load();
		
		LoadRemoveAdvertise();
		this.oil_UpgradePieceAdvertise.Load();
		this.helmetAdvertise.Load();
		this.engineOilAdvertise.Load();
		this.iOS_engineOilAdvertise.Load();
		this.tireAdvertise.Load();
		this.iOS_tireAdvertise.Load();
		this.worldRecordAdvertise.Load();
		
		LoadMotorbike();
		LoadRider();
		LoadSuit();
		LoadHelmet();
		LoadNotifyReward();
		ReadNotifyReward();
		LoadOil();
		LoadEvent();
		LoadCampaign();
		LoadLapTime();
	}

	/// <summary>
	/// Writes every section inside one PlayerPrefsTool.Save delegate; each Save* helper still calls
	/// PlayerPrefsTool.Save itself after setting its keys.
	/// </summary>
	public void Save () {
		if (!this._load)
			return;

		PlayerPrefsTool.Save(delegate {
			this.level.Save();
			this.experience.Save();
			this.coin.Save();
			this.oil.Save();
			this.helmet.Save();
			this.mileage.Save();
			this.upgradeSpeedPiece.Save();
			this.upgradeTorquePiece.Save();
			this.upgradeCurvePiece.Save();
			this.upgradeBrakePiece.Save();
			this.worldRecord.Save();

			SaveRemoveAdvertise();
			this.oil_UpgradePieceAdvertise.Save();
			this.helmetAdvertise.Save();
			this.engineOilAdvertise.Save();
			this.iOS_engineOilAdvertise.Save();
			this.tireAdvertise.Save();
			this.iOS_tireAdvertise.Save();
			this.worldRecordAdvertise.Save();

			SavePurchaseMotorbikes();
			SaveSelectPurchaseMotorbikeIndex();
			SavePurchaseRiders();
			SaveSelectPurchaseRiderIndex();
			SavePurchaseSuits();
			SaveSelectPurchaseSuitIndex();
			SavePurchaseHelmets();
			SaveSelectPurchaseHelmetIndex();
			SaveNotifyReward();
			SaveOil();
			SaveEvent();
			SaveCampaign();
			SaveLapTime();
			
			return true;
		});
	}
	/// <summary>
	/// Debug용
	/// </summary>
	public void ResetDifferent () {
		// Clears the counters compared by isDifferent, plus mileage.
		this.level.different = 0;
		this.experience.different = 0;
		this.coin.different = 0;
		this.oil.different = 0;
		this.helmet.different = 0;
		this.mileage.different = 0;
		this.upgradeSpeedPiece.different = 0;
		this.upgradeTorquePiece.different = 0;
		this.upgradeCurvePiece.different = 0;
		this.upgradeBrakePiece.different = 0;
	}

	/// <summary>
	/// Built lazily on first read, after which it changes only when ID is set.
	/// </summary>
	public static string playerPrefsCategory {
		get {
			if (_playerPrefsCategory == null) {
				// ex) "[ID.GameData] "
				BuildPlayerPrefsCategory();
			}
			return _playerPrefsCategory;
		}
	}
	/// <summary>
	/// Example: ID "abc" gives "[abc.GameData] " and an empty ID gives "[GameData] ", so each
	/// logged-in account gets its own key space and the guest shares the plain one.
	/// </summary>
	public static void BuildPlayerPrefsCategory () {
		// ID 가 있으면 ID 먼저 category 에 넣고 없으면 카테고리에 바로 저장되도록하는 것이다.
		StringBuilderTool.empty.Append('[');
		if (!string.IsNullOrEmpty(_ID)) {
			StringBuilderTool.sb.Append(_ID).Append('.');
		}
		StringBuilderTool.sb.Append(PLAYER_PREFS_CATEGORY).Append("] ");
		_playerPrefsCategory = StringBuilderTool.sb.ToString();
	}
	/// <summary>
	/// Example: version "1.2.0" with versionCode 12 gives "v1.2.0 (12)".
	/// </summary>
	public string version_versionCode {
		get {
			return StringBuilderTool.empty.Append('v').Append(this.version).Append(" (").Append(this.versionCode).Append(')').ToString();
		}
	}
	/// <summary>
	/// Starts the request on the given MonoBehaviour's coroutine runner. onResult receives the
	/// "version" value from the JSON reply, or null when anything fails; an exception while
	/// creating the request or starting the coroutine reports null straight away.
	/// </summary>
	public static void GetNewVerion_VersionCode (MonoBehaviour monoBehaviour, System.Action<string> onResult) {
		try {
			monoBehaviour.StartCoroutine(GetNewVerion_VersionCodeProcess(new WWW("http://rm-gl-web.qualavio.example:6013/serverInfo/google"), onResult));
		} catch {
			onResult(null);
		}
	}
	/// <summary>
	/// Waits for the request to finish. A transport error reports null; a reply that is not a JSON
	/// object or has no "version" key throws inside the try and also ends in onResult(null).
	/// </summary>
	private static IEnumerator GetNewVerion_VersionCodeProcess (WWW www, System.Action<string> onResult) {
		yield return www;
		try {
			if (www.error != null) {
				onResult(null);
				yield break;
			}
			Dictionary<string, object> json = MiniJSONV.Json.Deserialize(www.text) as Dictionary<string, object>;
			onResult(json["version"].ToString());
			yield break;
		} catch {}
		onResult(null);
	}

	#region BaseData : 기본 게임 데이터 (돈, 코인, 연료, 업그레이드조각)
	/// <summary>
	/// Must be set before any Load* or Save* call, because the setter rebuilds the category those
	/// calls use.
	/// </summary>
	public static string ID {
		get {
			return _ID;
		}
		set {
			_ID = value;
			BuildPlayerPrefsCategory();
		}
	}
	/// <summary>
	/// 경험치 추가.
	/// void, Get 로 구성되어 있는 코드들은 1번의 Save 로 처리한다. 걍 그런 함수들이다.
	/// </summary>
	/// <param name="value">Value.</param>
	public void AddExperience (int value) {
		// Adds the experience, then raises the level while experience reaches the next threshold;
		// the level never goes down and never passes levelExperienceDatas.Length. Example:
		// thresholds {0, 100, 250, 500}, level 1 and experience 90 + 200 = 290: index 1 (100) and
		// index 2 (250) pass, index 3 (500) stops the loop, so the level becomes 3. The retention
		// event is sent on every call, even when the level does not change.
		PlayerPrefsTool.Save(delegate {
			this.experience.value += value;
			
			int level = this.level.value;
			for (; level < this.levelExperienceDatas.Length; level++) {
				if (this.experience.value < this.levelExperienceDatas[level])
					break;
			}
			this.level.value = level;
			IGAWorksHelper.instance.AdbrixRetention("level_" + level);
			
			return true;
		});
	}
	/// <summary>
	/// 주행거리 추가.
	/// void, Get 로 구성되어 있는 코드들은 1번의 Save 로 처리한다. 걍 그런 함수들이다.
	/// </summary>
	/// <param name="value">주행거리.</param>
	public void AddMileage (int value, bool penalty = false) {
		// Adds distance to the total and to the selected bike's three counters, clamping each at
		// MAX_MILEAGE, or at MAX_MILEAGE plus PENALTY_MILEAGE when penalty is true. Example: a
		// total of 1,999,999,000 plus 5,000 without penalty is clamped to 2,000,000,000. A bike
		// must be selected, and its purchase list is saved in the same batch.
		PlayerPrefsTool.Save(delegate {
			int _mileage = this.mileage.value + value;
			int maxMileage = MAX_MILEAGE + (penalty ? InGameManager.PENALTY_MILEAGE : 0);
			if (_mileage > maxMileage)
				_mileage = maxMileage;
			this.mileage.value = _mileage;
			
			this.selectPurchaseMotorbike.mileage += value;
			if (this.selectPurchaseMotorbike.mileage > maxMileage)
				this.selectPurchaseMotorbike.mileage = maxMileage;
			this.selectPurchaseMotorbike.mileageAfterEngineOilChange += value;
			if (this.selectPurchaseMotorbike.mileageAfterEngineOilChange > maxMileage)
				this.selectPurchaseMotorbike.mileageAfterEngineOilChange = maxMileage;
			this.selectPurchaseMotorbike.mileageAfterTireChange += value;
			if (this.selectPurchaseMotorbike.mileageAfterTireChange > maxMileage)
				this.selectPurchaseMotorbike.mileageAfterTireChange = maxMileage;
			
			SavePurchaseMotorbikes();
			
			return true;
		});
	}
	/// <summary>
	/// 스피드 업그레이드 레벨을 value 만큼 더한다 (value 에 음수를 넣으면 감소).
	/// 단, 0 보다 작아질 수 없으며 해당 모터사이클 데이터의 업그레이드 레벨보다 커질 수 없다.
	/// 잘못된 업그레이드 실행 취소 시 그 업그레이드 비용만큼 돌려받는 시스템이 있을 수 있으니 (value 에 음수를 넣으면
	/// 이 값을 더하는 코드보다 먼저, 돈을 더해주는 코드를 수행하자.
	/// 이러한 문제점을 안고 있으니 이 함수는 확실하지 않다면 Save 꼭 체크하자.
	/// </summary>
	/// <param name="value">Value.</param>
	public void AddUpgradeSpeedLevel (int value) {
		// Clamps the speed level to 0 through upgradeRequireds.Length; e.g. with Length 5, level 4
		// plus 3 becomes 5. The purchase list is saved straight away rather than inside a Save
		// batch.
		this.selectPurchaseMotorbike.upgradeSpeedLevel += value;
		if (this.selectPurchaseMotorbike.upgradeSpeedLevel < 0)
			this.selectPurchaseMotorbike.upgradeSpeedLevel = 0;
		else if (this.selectPurchaseMotorbike.upgradeSpeedLevel > this.selectPurchaseMotorbike.data.upgradeRequireds.Length)
			this.selectPurchaseMotorbike.upgradeSpeedLevel = this.selectPurchaseMotorbike.data.upgradeRequireds.Length;
		SavePurchaseMotorbikes();
	}
	/// <summary>
	/// 토크 업그레이드 레벨을 value 만큼 더한다 (value 에 음수를 넣으면 감소).
	/// 단, 0 보다 작아질 수 없으며 해당 모터사이클 데이터의 업그레이드 레벨보다 커질 수 없다.
	/// 잘못된 업그레이드 실행 취소 시 그 업그레이드 비용만큼 돌려받는 시스템이 있을 수 있으니 (value 에 음수를 넣으면
	/// 이 값을 더하는 코드보다 먼저, 돈을 더해주는 코드를 수행하자.
	/// 이러한 문제점을 안고 있으니 이 함수는 확실하지 않다면 Save 꼭 체크하자.
	/// </summary>
	/// <param name="value">Value.</param>
	public void AddUpgradeTorqueLevel (int value) {
		// Same clamp and save as AddUpgradeSpeedLevel, applied to torque.
		this.selectPurchaseMotorbike.upgradeTorqueLevel += value;
		if (this.selectPurchaseMotorbike.upgradeTorqueLevel < 0)
			this.selectPurchaseMotorbike.upgradeTorqueLevel = 0;
		else if (this.selectPurchaseMotorbike.upgradeTorqueLevel > this.selectPurchaseMotorbike.data.upgradeRequireds.Length)
			this.selectPurchaseMotorbike.upgradeTorqueLevel = this.selectPurchaseMotorbike.data.upgradeRequireds.Length;
		SavePurchaseMotorbikes();
	}
	/// <summary>
	/// 커브 업그레이드 레벨을 value 만큼 더한다 (value 에 음수를 넣으면 감소).
	/// 단, 0 보다 작아질 수 없으며 해당 모터사이클 데이터의 업그레이드 레벨보다 커질 수 없다.
	/// 잘못된 업그레이드 실행 취소 시 그 업그레이드 비용만큼 돌려받는 시스템이 있을 수 있으니 (value 에 음수를 넣으면
	/// 이 값을 더하는 코드보다 먼저, 돈을 더해주는 코드를 수행하자.
	/// 이러한 문제점을 안고 있으니 이 함수는 확실하지 않다면 Save 꼭 체크하자.
	/// </summary>
	/// <param name="value">Value.</param>
	public void AddUpgradeCurveLevel (int value) {
		// Same clamp and save as AddUpgradeSpeedLevel, applied to curve.
		this.selectPurchaseMotorbike.upgradeCurveLevel += value;
		if (this.selectPurchaseMotorbike.upgradeCurveLevel < 0)
			this.selectPurchaseMotorbike.upgradeCurveLevel = 0;
		else if (this.selectPurchaseMotorbike.upgradeCurveLevel > this.selectPurchaseMotorbike.data.upgradeRequireds.Length)
			this.selectPurchaseMotorbike.upgradeCurveLevel = this.selectPurchaseMotorbike.data.upgradeRequireds.Length;
		SavePurchaseMotorbikes();
	}
	/// <summary>
	/// 브레이크 업그레이드 레벨을 value 만큼 더한다 (value 에 음수를 넣으면 감소).
	/// 단, 0 보다 작아질 수 없으며 해당 모터사이클 데이터의 업그레이드 레벨보다 커질 수 없다.
	/// 잘못된 업그레이드 실행 취소 시 그 업그레이드 비용만큼 돌려받는 시스템이 있을 수 있으니 (value 에 음수를 넣으면
	/// 이 값을 더하는 코드보다 먼저, 돈을 더해주는 코드를 수행하자.
	/// 이러한 문제점을 안고 있으니 이 함수는 확실하지 않다면 Save 꼭 체크하자.
	/// </summary>
	/// <param name="value">Value.</param>
	public void AddUpgradeBrakeLevel (int value) {
		// Same clamp and save as AddUpgradeSpeedLevel, applied to brake.
		this.selectPurchaseMotorbike.upgradeBrakeLevel += value;
		if (this.selectPurchaseMotorbike.upgradeBrakeLevel < 0)
			this.selectPurchaseMotorbike.upgradeBrakeLevel = 0;
		else if (this.selectPurchaseMotorbike.upgradeBrakeLevel > this.selectPurchaseMotorbike.data.upgradeRequireds.Length)
			this.selectPurchaseMotorbike.upgradeBrakeLevel = this.selectPurchaseMotorbike.data.upgradeRequireds.Length;
		SavePurchaseMotorbikes();
	}
	#endregion
	#region AdvertiseData : 광고 제거
	/// <summary>
	/// A fixed store product ID for removing ads; the test store shares the Google ID, and other
	/// store types give null.
	/// </summary>
	public string removeAdvertiseInappPurchaseItem {
		get {
			switch (InappPurchaseHelper.inappPurchaseType) {
			case InappPurchaseHelper.InappPurchaseType.TestInappPurchase:
			case InappPurchaseHelper.InappPurchaseType.GoogleInappBilling:
				return "realmoto_g_noads";
			case InappPurchaseHelper.InappPurchaseType.AppleInappPurchase:
				return "realmoto_i_noads";
			}
			return null;
		}
	}
	/// <summary>
	/// Display price chosen from GameSetting's language; any language not listed gets the dollar
	/// text.
	/// </summary>
	public string removeAdvertiseInappPurchasePrice {
		get {
			switch (GameSetting.instance.language) {
			default:
				return "$2.99";
			case "Japanese":
				return "￥360";
			case "Korean":
				return "￦3,300";
			}
		}
	}
	/// <summary>
	/// Reads the flag from the current account's category and defaults to false.
	/// </summary>
	public void LoadRemoveAdvertise () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		this.removeAdvertise = PlayerPrefsTool.GetBool("removeAdvertise", false);
	}
	public void SaveRemoveAdvertise () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		PlayerPrefsTool.Set("removeAdvertise", this.removeAdvertise);
		PlayerPrefsTool.Save();
	}
	#endregion
	
	#region Restart
	/// <summary>
	/// Resets the static UI flags the Initialize scene reads, optionally logs out, and, when
	/// saveAll is true, saves settings and data in one batch, which is a no-op for GameData if Load
	/// never ran. The four selected objects survive scene loads, so they are hidden before
	/// "Initialize" is loaded.
	/// </summary>
	public void Restart (bool initializeSkip, bool logout, bool saveAll = true) {
		UI_Initialize.skip = initializeSkip;
		UI_Lobby.firstRun = true;
		UI_Lobby.ui_RaceLoad = false;
		UI_Race.showInsideIndex = -1;
		UI_Race.setWorldRecordPublicProfileMessage = true;

		if (logout)
			GameServiceHelper.Logout();

		if (saveAll) {
			PlayerPrefsTool.Save(delegate {	
				GameSetting.instance.Save();
				GameData.instance.Save();
				return true;
			});
		}
		// All four selections must exist here, since each one is dereferenced without a null
		// check.
		this.selectMotorbike.gameObject.SetActive(false);
		this.selectRider.gameObject.SetActive(false);
		this.selectSuit.gameObject.SetActive(false);
		this.selectHelmet.gameObject.SetActive(false);
		Application.LoadLevel("Initialize");
	}
	// 플레이어 프리팹들을 지우고 스플래쉬 씬을 실행하면서 소스를 실행시키는 것("_load" 가 false 인상태에서)이 중요
	public void ResetFactory () {
		// Initialize(false) clears memory and turns off Save before every key is deleted, so
		// nothing gets written back. In edit mode the selections are cleared, which destroys their
		// objects, and the manager singletons are destroyed immediately; an exception from a
		// missing instance is ignored.
		UI_Initialize.skip = false;
		UI_Lobby.firstRun = true;
		UI_Race.showInsideIndex = -1;
		UI_Race.setWorldRecordPublicProfileMessage = true;

		GameServiceHelper.Logout();
		Initialize(false);
		
		PlayerPrefsTool.DeleteAll();
		PlayerPrefsTool.Save();
		
		if (Application.isPlaying) {
			this.selectMotorbike.gameObject.SetActive(false);
			this.selectRider.gameObject.SetActive(false);
			this.selectSuit.gameObject.SetActive(false);
			this.selectHelmet.gameObject.SetActive(false);
			Application.LoadLevel("Initialize");

		} else {
			this.selectPurchaseMotorbikeIndex = -1;
			this.selectPurchaseRiderIndex = -1;
			this.selectPurchaseSuitIndex = -1;
			this.selectPurchaseHelmetIndex = -1;

			try {
				GameObjectTool.DestroyImmediate(AudioController.instance.gameObject);
			} catch (System.Exception) {}
			try {
				GameObjectTool.DestroyImmediate(GameRealtimeManager.instance.gameObject);
			} catch (System.Exception) {}
			try {
				GameObjectTool.DestroyImmediate(CTime.instance.gameObject);
			} catch (System.Exception) {}
		}
	}
	#endregion

	#region Class
	/// <summary>
	/// Compares by ClassToInt, so C &lt; B &lt; A &lt; S &lt; SS; e.g. ("A", "S") compares 2 with 3
	/// and returns a negative number.
	/// </summary>
	public static int ClassCompareTo (string class1, string class2) {
		return ClassToInt(class1).CompareTo(ClassToInt(class2));
	}
	/// <summary>
	/// Any unrecognised string, including null, ranks as C (0).
	/// </summary>
	public static int ClassToInt (string class_) {
		switch (class_) {
		default:
		case "C":
			return 0;
		case "B":
			return 1;
		case "A":
			return 2;
		case "S":
			return 3;
		case "SS":
			return 4;
		}
	}
	/// <summary>
	/// Inverse of ClassToInt; numbers outside 0 to 4 give "C".
	/// </summary>
	public static string IntToClass (int class_) {
		switch (class_) {
		default:
		case 0:
			return "C";
		case 1:
			return "B";
		case 2:
			return "A";
		case 3:
			return "S";
		case 4:
			return "SS";
		}
	}
	#endregion

	#region Campaign
	/// <summary>
	/// Locks every campaign (-1) and opens only the first amateur race of the first group, so
	/// campaignGroupDatas[0].amateurs must not be empty. It then rebuilds the 100-slot oil table: 3
	/// fives, 7 fours, 20 threes, 30 twos and 40 ones, each placed at a random free slot.
	/// </summary>
	public void InitializeCampaign () {
		foreach (CampaignGroupData campaignGroupData in this.campaignGroupDatas) {
			foreach (CampaignData campaignData in campaignGroupData.amateurs) {
				campaignData.star = -1;
			}
			foreach (CampaignData campaignData in campaignGroupData.pros) {
				campaignData.star = -1;
			}
			foreach (CampaignData campaignData in campaignGroupData.championships) {
				campaignData.star = -1;
			}
		}

		// 1개국 1단계 오픈
		this.campaignGroupDatas[0].amateurs[0].star = 0;

		int obtainOilCount1 = 30;
		int obtainOilCount2 = 20;
		int obtainOilCount3 = 7;
		int obtainOilCount4 = 3;
		for (int index = 0; index < 100; index++) {
			this.campaignETCRewardData.oils[index] = 0;
		}
		for (int index = 0; index < 100; index++) {
			int i = UnityEngine.Random.Range(0, 100);
			// A free slot holds 0 and every placed value is at least 1, so the probe moves
			// forward, wrapping at 100, to the next free slot; after k placements 100 - k slots
			// are still free, so the probe always finds one.
			while (this.campaignETCRewardData.oils[i] != 0) {
				if (++i >= 100) i = 0;
			}
			if (obtainOilCount4 > 0) { this.campaignETCRewardData.oils[i] = 5; obtainOilCount4--; }
			else if (obtainOilCount3 > 0) { this.campaignETCRewardData.oils[i] = 4; obtainOilCount3--; }
			else if (obtainOilCount2 > 0) { this.campaignETCRewardData.oils[i] = 3; obtainOilCount2--; }
			else if (obtainOilCount1 > 0) { this.campaignETCRewardData.oils[i] = 2; obtainOilCount1--; }
			else this.campaignETCRewardData.oils[i] = 1;
		}
	}
	/// <summary>
	/// Reads one character per campaign in group order, and within a group amateurs, then pros,
	/// then championships, matching SaveCampaign. A shorter string leaves the remaining campaigns
	/// at their Initialize values, and extra characters are ignored.
	/// </summary>
	public void LoadCampaign () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		// 데이터가 없을 경우 Initialize 세팅이 되어 있다.
		// 첫 시작(campaignDatas 데이터가 없을 경우)은 팩토리로 만들어진 상태에서 시작하는 것이여서
		// 아무런 설정없이 save 없이 그대로 게임을 진행시켜도 동일하다. 재부팅해보면 알 수 있음.
		string str = PlayerPrefsTool.GetString("campaignDatas", null);
		if (string.IsNullOrEmpty(str))
			return;

		int index = 0;
		foreach (CampaignGroupData campaignGroupData in this.campaignGroupDatas) {
			foreach (CampaignData campaignData in campaignGroupData.amateurs) {
				if (index >= str.Length)
					return;
				campaignData.star = CharTool.ToInteger(str[index++]);
			}
			foreach (CampaignData campaignData in campaignGroupData.pros) {
				if (index >= str.Length)
					return;
				campaignData.star = CharTool.ToInteger(str[index++]);
			}
			foreach (CampaignData campaignData in campaignGroupData.championships) {
				if (index >= str.Length)
					return;
				campaignData.star = CharTool.ToInteger(str[index++]);
			}
		}
	}
	/// <summary>
	/// Writes '-' for a locked campaign and the decimal star count otherwise. LoadCampaign reads
	/// one character per campaign, so stars must stay single digits. Example: amateurs {3, 0, -1}
	/// and pros {-1} give "30--".
	/// </summary>
	public void SaveCampaign () {
		StringBuilderTool.Empty();
		foreach (CampaignGroupData campaignGroupData in this.campaignGroupDatas) {
			foreach (CampaignData campaignData in campaignGroupData.amateurs) {
				StringBuilderTool.sb.Append(campaignData.star == -1 ? "-" : campaignData.star.ToString());
			}
			foreach (CampaignData campaignData in campaignGroupData.pros) {
				StringBuilderTool.sb.Append(campaignData.star == -1 ? "-" : campaignData.star.ToString());
			}
			foreach (CampaignData campaignData in campaignGroupData.championships) {
				StringBuilderTool.sb.Append(campaignData.star == -1 ? "-" : campaignData.star.ToString());
			}
		}

		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		PlayerPrefsTool.Set("campaignDatas", StringBuilderTool.sb.ToString());
		PlayerPrefsTool.Save();
	}
	/// <summary>
	/// Scans groups from the last one down and returns the first with any unlocked campaign, or -1
	/// when everything is locked; the scan also updates isEnable on each group it checks.
	/// </summary>
	public int lastOpenCampaignGroupIndex {
		get {
			for (int index1 = this.campaignGroupDatas.Length - 1; index1 >= 0; index1--) {
				if (this.campaignGroupDatas[index1].ResearchOnlyEnable()) {
					return index1;
				}
			}
			return -1;
		}
	}
	/// <summary>
	/// Index of the highest unlocked entry in the array, or -1 when all entries are locked or the
	/// array is empty.
	/// </summary>
	public static int GetLastOpenCampaignIndex (CampaignData[] campaignDatas) {
		for (int index = campaignDatas.Length - 1; index >= 0; index--) {
			if (campaignDatas[index].star != -1) {
				return index;
			}
		}
		return -1;
	}
	/// <summary>
	/// Must run after star values change and before ResearchEvent, which reads starCount and the
	/// complete counts.
	/// </summary>
	public void ResearchCampaign () {
		foreach (CampaignGroupData campaignGroupData in this.campaignGroupDatas) {
			campaignGroupData.Research();
		}
	}
	/// <summary>
	/// 캠페인 오픈.
	/// </summary>
	public void UnlockCampaign () {
		// Sets every star to 0, which unlocks everything but also wipes earned stars; nothing is
		// saved here.
		foreach (CampaignGroupData campaignGroupData in this.campaignGroupDatas) {
			foreach (CampaignData campaignData in campaignGroupData.amateurs) {
				campaignData.star = 0;
			}
			foreach (CampaignData campaignData in campaignGroupData.pros) {
				campaignData.star = 0;
			}
			foreach (CampaignData campaignData in campaignGroupData.championships) {
				campaignData.star = 0;
			}
		}
	}
	#endregion
	
	#region Coin
	/// <summary>
	/// 미리보여줄 코인관련 리스트를 짠다.
	/// </summary>
	public void BuildShowCoinDatas () {
		// Rebuilt from scratch on each call, keeping only entries without the advertise flag.
		this.showCoinDatas.Clear();
		foreach (CoinData coinData in this.coinDatas) {
			if (!coinData.advertise)
				this.showCoinDatas.Add(coinData);
		}
	}
	#endregion
	
	#region EngineOil
	/// <summary>
	/// 추가될 EngineOil data 의 ID
	/// </summary>
	/// <value>The new engine oil I.</value>
	public int newEngineOilID {
		// One more than the largest ID, ignoring -1, and 0 for an empty table; e.g. IDs {0, 3, -1,
		// 2} give 4.
		get {
			int ID = 0;
			foreach (PerformanceData performanceData in this.engineOilDatas) {
				if (performanceData.ID != -1 && ID <= performanceData.ID) {
					ID = performanceData.ID + 1;
				}
			}
			return ID;
		}
	}
	/// <summary>
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <param name="ID"></param>
	/// <returns></returns>
	public GameObject CreateEngineOil (int ID) {
		// Returns the prefab's own GameObject for the matching ID, not a clone, or null.
		foreach (PerformanceData performanceData in this.engineOilDatas) {
			if (performanceData.ID == ID) {
				return performanceData.prefab.gameObject;
			}
		}
		return null;
	}
	/// <summary>
	/// data 에서 PerformanceData.class_ 가 class_ 인 Prefab 중 아무거나 1개를 리턴한다 (없으면 null).
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <returns>The random engine oil.</returns>
	/// <param name="class_">Class.</param>
	public GameObject CreateRandomEngineOil (string class_ = null) {
		// With no class, returns a uniformly random prefab. With a class, it picks a random
		// countdown and walks the table in a circle, decrementing at each entry of that class
		// until the count reaches 0 or below. Example: 6 entries, countdown 3, class matches at
		// indices 1 and 4: index 1 leaves 2, index 4 leaves 1, then after wrapping index 1 reaches
		// 0 and entry 1 is returned. A countdown of 0 or 1 both stop at the first match.
		int dataTargetIndex = Random.Range(0, this.engineOilDatas.Length);
		if (class_ == null) {
			return this.engineOilDatas[dataTargetIndex].prefab.gameObject;
		} else {
			// GetBestEngineOil falls back to the first oil when none is of class_, and the loop below would never end.
			if (GetBestEngineOil(class_).class_ != class_) return null;
			for (int index1 = 0, count1 = this.engineOilDatas.Length; ; index1++) {
				if (this.engineOilDatas[index1].class_ == class_) {
					if (--dataTargetIndex <= 0) {
						return this.engineOilDatas[index1].prefab.gameObject;
					}
				}
				// Setting index1 to -1 lets the loop increment bring it back to 0, which wraps the
				// walk around the table.
				if (index1 >= count1 - 1)
					index1 = -1;
			}
		}
	}
	/// <summary>
	/// Returns the highest-index entry whose class equals class_; the null default matches entries
	/// whose class is null. With no match, entry 0 is returned.
	/// </summary>
	public PerformanceData GetBestEngineOil (string class_ = null) {
		for (int index = this.engineOilDatas.Length - 1; index >= 0; index--) {
			if (this.engineOilDatas[index].class_ == class_) {
				return this.engineOilDatas[index];
			}
		}
		return this.engineOilDatas[0];
	}
	/// <summary>
	/// data 에서 PerformanceData.ID 가 ID 인 data 의 index 을 리턴한다 (없으면 -1).
	/// </summary>
	/// <returns>The engine oil data index.</returns>
	/// <param name="ID">ID.</param>
	public int GetEngineOilDataIndex (int ID) {
		// Index into engineOilDatas for the first entry with the ID, or -1.
		for (int index = 0, count = this.engineOilDatas.Length; index < count; index++) {
			if (this.engineOilDatas[index].ID == ID) {
				return index;
			}
		}
		return -1;
	}
	/// <summary>
	/// data 에서 MotorbikeData.usableEngineOilIDs 가 ID 인 data 의 index 을 리턴한다 (없으면 -1).
	/// </summary>
	/// <returns>The engine oil sub data index.</returns>
	/// <param name="motorbikeData">Motorbike data.</param>
	/// <param name="ID">ID.</param>
	public int GetEngineOilSubDataIndex (MotorbikeData motorbikeData, int ID) {
		// Position of the ID within the bike's own usable-oil list, not within engineOilDatas.
		for (int index = 0, count = motorbikeData.usableEngineOilIDs.Length; index < count; index++) {
			if (motorbikeData.usableEngineOilIDs[index] == ID) {
				return index;
			}
		}
		return -1;
	}
	/// <summary>
	/// data 에서 PerformanceData.ID 가 ID 인 data 를 리턴한다 (없으면 null).
	/// </summary>
	/// <returns>The engine oil data.</returns>
	/// <param name="ID">ID.</param>
	public PerformanceData GetEngineOilData (int ID) {
		// First entry with the ID, or null; PurchaseMotorbike keeps the result as engineOilData.
		foreach (PerformanceData data in this.engineOilDatas) {
			if (data.ID == ID) {
				return data;
			}
		}
		return null;
	}
	#endregion
	#region Event
	/// <summary>
	/// Only state is reset; complete is recomputed by ResearchEvent.
	/// </summary>
	public void InitializeEvent () {
		foreach (EventData data in this.eventDatas) {
			data.state = EventState.None;
		}
	}
	/// <summary>
	/// One digit per event in array order, as written by SaveEvent and converted by
	/// Int32Tool.ToEnum. A shorter string leaves the remaining events at None.
	/// </summary>
	public void LoadEvent () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		string str = PlayerPrefsTool.GetString("eventDatas", null);
		if (string.IsNullOrEmpty(str))
			return;
		
		int index = 0;
		foreach (EventData data in this.eventDatas) {
			if (index >= str.Length)
				return;
			data.state = Int32Tool.ToEnum<EventState>(CharTool.ToInteger(str[index++]));
		}
	}
	/// <summary>
	/// Example: states None, Reward, Achieve give "012".
	/// </summary>
	public void SaveEvent () {
		StringBuilderTool.Empty();
		foreach (EventData data in this.eventDatas) {
			StringBuilderTool.sb.Append((int)data.state);
		}
		
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		PlayerPrefsTool.Set("eventDatas", StringBuilderTool.sb.ToString());
		PlayerPrefsTool.Save();
	}
	/// <summary>
	/// For each event still at None, computes a progress ratio: CampaignStar is the class group's
	/// starCount divided by value, the Clear checks are completed races over the tier's race count,
	/// Mileage is total mileage over value, and Level is 0 or 1. Example: value 30 and starCount 24
	/// give 0.8. Reaching 1 moves the event to Reward and adds it to showRewardEventDatas. Both
	/// counters are rebuilt on every call, and events are saved once at the end only if any state
	/// changed.
	/// </summary>
	public void ResearchEvent () {
		CampaignGroupData campaignGroupData;
		bool isChangeState = false;
		this.rewardEventCount = 0;
		this.achieveEventCount = 0;
		foreach (EventData data in this.eventDatas) {
			if (data.state == EventState.None) {
				switch (data.check) {
				case EventCheck.CampaignStar:
					// ClassToInt sends unknown class strings to group 0.
					data.complete = (float)this.campaignGroupDatas[ClassToInt(data.class_)].starCount / (float)data.value;
					break;
				case EventCheck.CampaignAmateurClear:
					campaignGroupData = this.campaignGroupDatas[ClassToInt(data.class_)];
					data.complete = (float)campaignGroupData.amateurCompleteCount / (float)campaignGroupData.amateurs.Length;
					break;
				case EventCheck.CampaignProClear:
					campaignGroupData = this.campaignGroupDatas[ClassToInt(data.class_)];
					data.complete = (float)campaignGroupData.proCompleteCount / (float)campaignGroupData.pros.Length;
					break;
				case EventCheck.CampaignChampionshipClear:
					campaignGroupData = this.campaignGroupDatas[ClassToInt(data.class_)];
					data.complete = (float)campaignGroupData.championshipCompleteCount / (float)campaignGroupData.championships.Length;
					break;
				case EventCheck.Mileage:
					data.complete = (float)this.mileage.value / (float)data.value;
					break;
				case EventCheck.Level:
					// A level check has no partial progress; it jumps from 0 straight to 1.
					data.complete = this.level.value >= data.value ? 1 : 0;
					break;
				}
			}
			
			// This runs for every state, but reached events already have complete 0, so only
			// events whose ratio was just computed can pass.
			if (data.complete >= 1f) {
				isChangeState = true;
				data.complete = 0f;
				data.state = EventState.Reward;
				this.showRewardEventDatas.Add(data);
			}
			if (data.state == EventState.Reward)
				this.rewardEventCount++;
			if (data.state != EventState.None)
				this.achieveEventCount++;
		}
		if (isChangeState)
			SaveEvent();
	}
	/// <summary>
	/// Sorts Reward events first, then None, then Achieve, which is mapped to -1 so it ranks last;
	/// within the same rank, higher complete comes first, then lower index. Example order: Reward,
	/// None at 0.5, None at 0.2, Achieve.
	/// </summary>
	public static int SortEventDatas (EventData data1, EventData data2) {
		int reward1 = data1.state == EventState.Achieve ? -1 : (int)data1.state;
		int reward2 = data2.state == EventState.Achieve ? -1 : (int)data2.state;
		int compare;
		if ((compare = reward2.CompareTo(reward1)) != 0)
			return compare;
		if ((compare = data2.complete.CompareTo(data1.complete)) != 0)
			return compare;
		return data1.index.CompareTo(data2.index);
	}
	/// <summary>
	/// Forces the first event with this name to Reward if it is still None, updating both counters
	/// and saving. An event already past None, or an unknown name, changes nothing.
	/// </summary>
	public void SetRewardEvent (string name) {
		foreach (EventData data in this.eventDatas) {
			if (data.name == name) {
				if (data.state == EventState.None) {
					data.complete = 0f;
					data.state = EventState.Reward;
					this.showRewardEventDatas.Add(data);
					this.rewardEventCount++;
					this.achieveEventCount++;
					SaveEvent();
				}
				return;
			}
		}
	}
	#endregion
	#region Helmet
	/// <summary>
	/// 추가될 Helmet data 의 ID
	/// </summary>
	public int newHelmetID {
		// Reads platformHelmetDatas, so BuildPlatformHelmetDatas must have run; otherwise the
		// result is 0.
		get {
			int ID = 0;
			foreach (HelmetData data in this.platformHelmetDatas) {
				if (data.ID != -1 && ID <= data.ID) {
					ID = data.ID + 1;
				}
			}
			return ID;
		}
	}
	/// <summary>
	/// True when any helmet available on this platform is flagged newProduct.
	/// </summary>
	public bool isNewHelmetProduct {
		get {
			foreach (HelmetData data in this.platformHelmetDatas) {
				if (data.newProduct) {
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Keeps helmets marked All or Android and drops every other platform.
	/// </summary>
	public void BuildPlatformHelmetDatas () {
		this.platformHelmetDatas.Clear();
		foreach (HelmetData data in this.helmetDatas) {
			if (data.platform == Platform.All || data.platform == Platform.Android)
				this.platformHelmetDatas.Add(data);
		}
	}
	/// <summary>
	/// Clones the prefab, so unlike CreateSuit and CreateTire the caller receives a new object it
	/// owns.
	/// </summary>
	public GameObject CreateHelmet (int ID) {
		foreach (HelmetData helmetData in this.platformHelmetDatas) {
			if (helmetData.ID == ID) {
				return GameObjectTool.Instantiate(helmetData.prefab, false);
			}
		}
		return null;
	}
	/// <summary>
	/// Rerolls any helmet whose modelName is the excluded literal. The platform list must hold at
	/// least one other helmet, or the loop never ends.
	/// </summary>
	public GameObject CreateRandomHelmet () {
		HelmetData helmetData = null;
		do {
			helmetData = this.platformHelmetDatas[Random.Range(0, this.platformHelmetDatas.Count)];
		} while (helmetData.modelName == "Droid");
		return GameObjectTool.Instantiate(helmetData.prefab, false);
	}
	/// <summary>
	/// data 에서 HelmetData.ID 가 ID 인 data 의 index 을 리턴한다 (없으면 -1).
	/// </summary>
	/// <returns>The helmet data index.</returns>
	/// <param name="ID">ID.</param>
	public int GetHelmetDataIndex (int ID) {
		// The index points into the full helmetDatas, even though creation uses the platform list.
		for (int index = 0, count = this.helmetDatas.Length; index < count; index++) {
			if (this.helmetDatas[index].ID == ID) {
				return index;
			}
		}
		return -1;
	}
	/// <summary>
	/// RiderController에 헬멧을 장착할 때 Helmet의 데이터들이 참조되어 사용되므로,
	/// 동일한 룰에 의해 무조건 이 함수를 이용해서 장착시켜야 한다.
	/// </summary>
	public void SetHelmetToRider (RiderController rider, GameObject helmet) {
		// Records the helmet on the rider model and parents it to helmetPosition with zero
		// position and rotation and unit scale, so it follows the rider's head.
		rider.modelOriginal.helmet = helmet;
		Transform transform = helmet.transform;
		transform.parent = rider.modelOriginal.helmetPosition;
		transform.localPosition = Vector3Tool.zero;
		transform.localEulerAngles = Vector3Tool.zero;
		transform.localScale = Vector3Tool.one;
	}
	/// <summary>
	/// The platform list is rebuilt first because CreateHelmet, which the selection setter uses,
	/// searches that list.
	/// </summary>
	private void InitializeHelmet (bool destroy) {
		BuildPlatformHelmetDatas();
		
		this._purchaseHelmets.Clear();
		this._purchaseHelmets.Add(new PurchaseHelmet(this.DEFAULT_HELMET_ID));
		if (destroy)
			this.selectPurchaseHelmetIndex = -1;
	}
	/// <summary>
	/// Refills the owned list through a factory that reads each entry's "ID" and falls back to the
	/// default helmet when nothing was saved. An out-of-range saved index becomes 0.
	/// Initialize(true) left the selection at -1, so the setter always sees a new value and creates
	/// the helmet.
	/// </summary>
	private void LoadHelmet () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		PlayerPrefsTool.GetList<PurchaseHelmet>("purchaseHelmets", this._purchaseHelmets, delegate {
			return new PurchaseHelmet(PlayerPrefsTool.GetInt("ID", 0));
		});
		if (this._purchaseHelmets.Count <= 0)
			this._purchaseHelmets.Add(new PurchaseHelmet(this.DEFAULT_HELMET_ID));
		int _selectPurchaseHelmetIndex = PlayerPrefsTool.GetInt("selectPurchaseHelmetIndex", 0);
		if (_selectPurchaseHelmetIndex < 0 || _selectPurchaseHelmetIndex >= this._purchaseHelmets.Count)
			_selectPurchaseHelmetIndex = 0;
		this.selectPurchaseHelmetIndex = _selectPurchaseHelmetIndex;
	}
	/// <summary>
	/// Only each entry's ID is stored, matching the single field LoadHelmet reads back.
	/// </summary>
	public void SavePurchaseHelmets () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;

		PlayerPrefsTool.SetList<PurchaseHelmet>("purchaseHelmets", this._purchaseHelmets, delegate(PurchaseHelmet Purchase) {
			PlayerPrefsTool.Set("ID", Purchase.ID);
		});
		
		PlayerPrefsTool.Save();
	}
	public void SaveSelectPurchaseHelmetIndex () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		PlayerPrefsTool.Set("selectPurchaseHelmetIndex", this.selectPurchaseHelmetIndex);
		
		PlayerPrefsTool.Save();
	}
	/// <summary>
	/// Callers use this before AddPurchaseHelmet, which itself does not reject duplicates.
	/// </summary>
	public bool ContainsPurchaseHelmet (int ID) {
		foreach (PurchaseHelmet Purchase in this._purchaseHelmets) {
			if (Purchase.ID == ID)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Appends the helmet, re-sorts by dataIndex so the list follows table order, then finds the
	/// selected helmet again by reference and returns where the new ID ended up (0 if not found).
	/// Example: owned dataIndex {0, 4} with index 1 selected, adding dataIndex 2 gives {0, 2, 4};
	/// the selection moves to 2 and 1 is returned. List.Sort is not stable, so entries with equal
	/// dataIndex may swap.
	/// </summary>
	public int AddPurchaseHelmet (int ID) {
		this._purchaseHelmets.Add(new PurchaseHelmet(ID));
		this._purchaseHelmets.Sort (delegate(PurchaseHelmet a, PurchaseHelmet b) {
			if (a.dataIndex > b.dataIndex) {
				return 1;
			} else if (a.dataIndex < b.dataIndex) {
				return -1;
			} else {
				return 0;
			}
		});
		
		int targetPositionIndex = 0;
		int index = 0;
		foreach (PurchaseHelmet PurchaseHelmet in this._purchaseHelmets) {
			if (this.selectPurchaseHelmet == PurchaseHelmet) {
				this._selectPurchaseHelmetIndex = index;
			}
			if (PurchaseHelmet.ID == ID) {
				targetPositionIndex = index;
			}
			index++;
		}
		return targetPositionIndex;
	}
	#endregion
	#region InappPurchase
	/// <summary>
	/// Chooses the price table for the current store type; the test type uses the Google table.
	/// </summary>
	public InappPurchaseData[] inappPurchaseDatas {
		get {
			switch (InappPurchaseHelper.inappPurchaseType) {
			case InappPurchaseHelper.InappPurchaseType.TestInappPurchase:
			case InappPurchaseHelper.InappPurchaseType.GoogleInappBilling:
				return this.googleInappBillingDatas;
			case InappPurchaseHelper.InappPurchaseType.AppleInappPurchase:
				return this.appleInappPurchaseDatas;
			}
			return null;
		}
	}
	/// <summary>
	/// Tries the requested language, then "English"; when neither exists it returns null and leaves
	/// inappPurchaseData unchanged.
	/// </summary>
	public InappPurchaseData SetInappPurchase (string language) {
		InappPurchaseData[] datas = this.inappPurchaseDatas;
		for (int index = 0; index < 2; index++) {
			foreach (InappPurchaseData data in datas) {
				if (data.language == language) {
					return this.inappPurchaseData = data;
				}
			}
			language = "English";
		}
		return null;
	}
	#endregion
	#region LapTime
	/// <summary>
	/// Empties the map only; LoadLapTime fills it again.
	/// </summary>
	private void InitializeLapTime () {
		this._lapTimeDatas.Clear();
	}
	/// <summary>
	/// Each non-empty line is "name:data", where data is a LapTimeData save string. Lines with an
	/// empty name or empty data are skipped, and GetLapTimeData creates the entry before it is
	/// parsed.
	/// </summary>
	private void LoadLapTime () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		this._lapTimeDatas.Clear();
		string text = PlayerPrefsTool.GetString("lapTimeDatas", GameData._sb.ToString());
		if (string.IsNullOrEmpty(text))
			return;
		
		foreach (string ligne in text.Split('\n')) {
			if (string.IsNullOrEmpty(ligne))
				continue;
			string[] strs = ligne.Split(':');
			if (string.IsNullOrEmpty(strs[0]) || string.IsNullOrEmpty(strs[1]))
				continue;
			LapTimeData lapTimeData = GetLapTimeData(strs[0]);
			lapTimeData.ParseSaveString(strs[1]);
		}
	}
	/// <summary>
	/// Writes one "name:data" line per map that has at least one total time, so entries
	/// GetLapTimeData created empty are dropped, and the final newline is trimmed.
	/// </summary>
	public void SaveLapTime () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		StringBuilderTool.Empty(GameData._sb);
		foreach (KeyValuePair<string, GameData.LapTimeData> pair in this._lapTimeDatas) {
			if (pair.Value.totalLapTimes.Count > 0) {
				GameData._sb.Append(pair.Key).Append(':').Append(pair.Value.ToSaveString()).Append('\n');
			}
		}
		PlayerPrefsTool.Set("lapTimeDatas", stringTool.RemoveLastChars(GameData._sb.ToString(), '\n'));
		
		PlayerPrefsTool.Save();
	}

	/// <summary>
	/// 내부에 없으면 새로 생성하여 사용
	/// </summary>
	public GameData.LapTimeData GetLapTimeData (string name) {
		// A lookup of a missing name creates and registers an empty entry, so reading also adds
		// keys.
		if (this._lapTimeDatas.ContainsKey(name)) {
			return this._lapTimeDatas[name];
		} else {
			var lapTimeData = new GameData.LapTimeData();
			this._lapTimeDatas.Add(name, lapTimeData);
			return lapTimeData;
		}
	}
	/// <summary>
	/// ex) GetLapTimeData(RaceType.Campaign, "Misano") == GetLapTimeData("Campaign - Misano")
	/// </summary>
	public GameData.LapTimeData GetLapTimeData (GameData.RaceType raceType, string mapName) {
		// Builds the key by prefixing the race type, e.g. "Practice - " plus the map name; the
		// default branch only covers values outside the declared members.
		string name = null;
		switch (raceType) {
		default:
			name = mapName;
			break;
		case GameData.RaceType.Campaign:
			name = StringBuilderTool.empty.Append("Campaign - ").Append(mapName).ToString();
			break;
		case GameData.RaceType.WorldRecord:
			name = StringBuilderTool.empty.Append("WorldRecord - ").Append(mapName).ToString();
			break;
		case GameData.RaceType.Practice:
			name = StringBuilderTool.empty.Append("Practice - ").Append(mapName).ToString();
			break;
		}
		return GetLapTimeData(name);
	}
	#endregion
	#region Localize-GameSetting
	/// <summary>
	/// Turns the device language into a country name string; Basque, Unknown and any language not
	/// listed give "World", and Catalan and Spanish both give "Spain".
	/// </summary>
	public static string systemCountry {
		get {
			switch (Application.systemLanguage) {
			case SystemLanguage.Afrikaans: return "South-Africa";
			case SystemLanguage.Arabic: return "Bahrain";
			case SystemLanguage.Basque: return "World";
			case SystemLanguage.Belarusian: return "Belarus";
			case SystemLanguage.Bulgarian: return "Bulgaria";
			case SystemLanguage.Catalan: return "Spain";
			case SystemLanguage.Chinese: return "China";
			case SystemLanguage.Czech: return "Czech-Republic";
			case SystemLanguage.Danish: return "Denmark";
			case SystemLanguage.Dutch: return "Netherlands";
			case SystemLanguage.English: return "United-States";
			case SystemLanguage.Estonian: return "Estonia";
			case SystemLanguage.Faroese: return "Faroes";
			case SystemLanguage.Finnish: return "Finland";
			case SystemLanguage.French: return "France";
			case SystemLanguage.German: return "Germany";
			case SystemLanguage.Greek: return "Greece";
			case SystemLanguage.Hebrew: return "Israel";
			case SystemLanguage.Hugarian: return "Hungary";
			case SystemLanguage.Icelandic: return "Iceland";
			case SystemLanguage.Indonesian: return "Indonesia";
			case SystemLanguage.Italian: return "Italy";
			case SystemLanguage.Japanese: return "Japan";
			case SystemLanguage.Korean: return "South-Korea";
			case SystemLanguage.Latvian: return "Latvia";
			case SystemLanguage.Lithuanian: return "Lithuania";
			case SystemLanguage.Norwegian: return "Norway";
			case SystemLanguage.Polish: return "Poland";
			case SystemLanguage.Portuguese: return "Portugal";
			case SystemLanguage.Romanian: return "Romania";
			case SystemLanguage.Russian: return "Russia";
			case SystemLanguage.SerboCroatian: return "Croatia";
			case SystemLanguage.Slovak: return "Slovakia";
			case SystemLanguage.Slovenian: return "Slovenia";
			case SystemLanguage.Spanish: return "Spain";
			case SystemLanguage.Swedish: return "Sweden";
			case SystemLanguage.Thai: return "Thailand";
			case SystemLanguage.Turkish: return "Turkey";
			case SystemLanguage.Ukrainian: return "Ukraine";
			case SystemLanguage.Vietnamese: return "Vietnam";
			case SystemLanguage.Unknown:
			default: return "World";
			}
		}
	}

	/// <summary>
	/// Returns the device language name when some LocalizeData uses that exact name, otherwise
	/// "English".
	/// </summary>
	public string systemLanguage {
		get {
			string language = Application.systemLanguage.ToString();
			foreach (LocalizeData data in this.localizeDatas) {
				if (language == data.language) {
					return language;
				}
			}
			return "English";
		}
	}
	public GameSetting.SpeedUnit speedUnit {
		get {
			return this.localizeData == null ? this.defaultSpeedUnit : this.localizeData.speedUnit;
		}
	}
	/// <summary>
	/// Always the Android store URL; iOSMarketURL is not consulted.
	/// </summary>
	public string marketURL {
		get {
			return this.androidMarketURL;
		}
	}
	/// <summary>
	/// Uses the localized help address only when a localization is set and its address is
	/// non-empty.
	/// </summary>
	public string helpMailURL {
		get {
			return this.localizeData == null || string.IsNullOrEmpty(this.localizeData.helpMailURL) ? this.defaultHelpMailURL : this.localizeData.helpMailURL;
		}
	}
	public string privacyPolicyURL {
		get {
			return this.defaultPrivacyPolicyURL;
		}
	}
	public string facebookURL {
		get {
			return this.defaultFacebookURL;
		}
	}
	/// <summary>
	/// Same two-pass lookup as SetInappPurchase: the requested language first, then "English", and
	/// otherwise null with localizeData left unchanged.
	/// </summary>
	public LocalizeData SetLocalize (string language) {
		for (int index = 0; index < 2; index++) {
			foreach (LocalizeData data in this.localizeDatas) {
				if (data.language == language) {
					return this.localizeData = data;
				}
			}
			language = "English";
		}
		return null;
	}
	#endregion
	#region Motorbike
	/// <summary>
	/// 추가될 motorbike data 의 ID
	/// </summary>
	/// <value>The new motorbike I.</value>
	public int newMotorbikeID {
		// Same max-plus-one rule as newEngineOilID, over motorbikeDatas.
		get {
			int ID = 0;
			foreach (MotorbikeData data in this.motorbikeDatas) {
				if (data.ID != -1 && ID <= data.ID) {
					ID = data.ID + 1;
				}
			}
			return ID;
		}
	}
	/// <summary>
	/// True when any motorbike is flagged newProduct.
	/// </summary>
	public bool isNewMotorbikeProduct {
		get {
			foreach (MotorbikeData data in this.motorbikeDatas) {
				if (data.newProduct) {
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <returns>The motorbike.</returns>
	/// <param name="ID">ID.</param>
	public MotorbikeController CreateMotorbike (int ID) {
		// Returns a clone without applying any tire material.
		foreach (MotorbikeData MotorbikeData in this.motorbikeDatas) {
			if (MotorbikeData.ID == ID) {
				return GameObjectTool.Instantiate<MotorbikeController>(MotorbikeData.prefab, false);
			}
		}
		return null;
	}
	/// <summary>
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <returns>The motorbike.</returns>
	/// <param name="ID">ID.</param>
	public MotorbikeController CreateMotorbike (int ID, int tireID) {
		// Clones the bike and copies the material of tire tireID onto its wheels; tireID must
		// exist, since CreateTire's null result is passed straight to SetTireToMotorbike.
		foreach (MotorbikeData MotorbikeData in this.motorbikeDatas) {
			if (MotorbikeData.ID == ID) {
				MotorbikeController newMotorbikeController = GameObjectTool.Instantiate<MotorbikeController>(MotorbikeData.prefab, false);
				SetTireToMotorbike(newMotorbikeController, CreateTire(tireID));
				return newMotorbikeController;
			}
		}
		return null;
	}
	/// <summary>
	/// data 에서 MotorbikeData.class_ 가 class_ 인 Prefab 중 아무거나 1개를 리턴한다.
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <returns>The random motorbike.</returns>
	/// <param name="class_">Class.</param>
	public MotorbikeController CreateRandomMotorbike (string class_ = null) {
		// Uses the same circular countdown as CreateRandomEngineOil, then gives the bike a random
		// tire based on its own data. class_ must match at least one motorbike, or the walk never
		// returns.
		int dataTargetIndex = Random.Range(0, this.motorbikeDatas.Length);
		if (class_ == null) {
			MotorbikeController motorbikeController = GameObjectTool.Instantiate<MotorbikeController>(this.motorbikeDatas[dataTargetIndex].prefab, false);
			SetTireToMotorbike(motorbikeController, CreateRandomTire(motorbikeController.data));
			return motorbikeController;
		} else {
			for (int index1 = 0, count1 = this.motorbikeDatas.Length; ; index1++) {
				if (this.motorbikeDatas[index1].class_ == class_) {
					if (--dataTargetIndex <= 0) {
						MotorbikeController motorbikeController = GameObjectTool.Instantiate<MotorbikeController>(this.motorbikeDatas[index1].prefab, false);
						SetTireToMotorbike(motorbikeController, CreateRandomTire(motorbikeController.data));
						return motorbikeController;
					}
				}
				if (index1 >= count1 - 1)
					index1 = -1;
			}
		}
	}
	/// <summary>
	/// data 에서 MotorbikeData.ID 가 ID 인 data 의 index 을 리턴한다 (없으면 -1).
	/// </summary>
	/// <returns>The motorbike data index.</returns>
	/// <param name="ID">ID.</param>
	public int GetMotorbikeDataIndex (int ID) {
		for (int index = 0, count = this.motorbikeDatas.Length; index < count; index++) {
			if (this.motorbikeDatas[index].ID == ID) {
				return index;
			}
		}
		return -1;
	}
	/// <summary>
	/// data 에서 MotorbikeData.ID 가 ID 인 data 를 리턴한다 (없으면 null).
	/// </summary>
	/// <returns>The motorbike data.</returns>
	/// <param name="ID">ID.</param>
	public MotorbikeData GetMotorbikeData (int ID) {
		// Returns the first motorbike entry with the ID, or null.
		foreach (MotorbikeData data in this.motorbikeDatas) {
			if (data.ID == ID) {
				return data;
			}
		}
		return null;
	}
	/// <summary>
	/// data 에서 MotorbikeUpgradeSetupData.class_ 가 class_ 인 data 를 리턴한다 (없으면 null).
	/// </summary>
	/// <returns>The motorbike upgrade setup data.</returns>
	/// <param name="class_">Class.</param>
	public MotorbikeUpgradeSetupData GetMotorbikeUpgradeSetupData (string class_) {
		// Returns the first setup entry for the class, or null.
		foreach (MotorbikeUpgradeSetupData data in this.motorbikeUpgradeSetupDatas) {
			if (data.class_ == class_) {
				return data;
			}
		}
		return null;
	}
	/// <summary>
	/// Leaves one purchase built from the three DEFAULT_* IDs, which must all exist in their
	/// tables.
	/// </summary>
	private void InitializeMotorbike (bool destroy) {
		this._purchaseMotorbikes.Clear();
		this._purchaseMotorbikes.Add(new PurchaseMotorbike(this.DEFAULT_MOTORBIKE_ID, this.DEFAULT_ENGINE_OIL_ID, this.DEFAULT_TIRE_ID));
		if (destroy)
			this.selectPurchaseMotorbikeIndex = -1;
	}
	/// <summary>
	/// The factory reads the ten keys written by SavePurchaseMotorbikes, and a missing key reads as
	/// 0. An empty result gets the default bike, and the saved selection falls back to 0 when out
	/// of range.
	/// </summary>
	private void LoadMotorbike () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;

		PlayerPrefsTool.GetList<PurchaseMotorbike>("purchaseMotorbikes", this._purchaseMotorbikes, delegate {
			return new PurchaseMotorbike(
				PlayerPrefsTool.GetInt("ID", 0),

				PlayerPrefsTool.GetInt("mileage", 0),
				PlayerPrefsTool.GetInt("engineOilID", 0),
				PlayerPrefsTool.GetInt("mileageAfterEngineOilChange", 0),
				PlayerPrefsTool.GetInt("tireID", 0),
				PlayerPrefsTool.GetInt("mileageAfterTireChange", 0),
				
				PlayerPrefsTool.GetInt("upgradeSpeedLevel", 0),
				PlayerPrefsTool.GetInt("upgradeTorqueLevel", 0),
				PlayerPrefsTool.GetInt("upgradeCurveLevel", 0),
				PlayerPrefsTool.GetInt("upgradeBrakeLevel", 0)
			);
		});
		if (this._purchaseMotorbikes.Count <= 0)
			this._purchaseMotorbikes.Add(new PurchaseMotorbike(this.DEFAULT_MOTORBIKE_ID, this.DEFAULT_ENGINE_OIL_ID, this.DEFAULT_TIRE_ID));
		int _selectPurchaseMotorbikeIndex = PlayerPrefsTool.GetInt("selectPurchaseMotorbikeIndex", 0);
		if (_selectPurchaseMotorbikeIndex < 0 || _selectPurchaseMotorbikeIndex >= this._purchaseMotorbikes.Count)
			_selectPurchaseMotorbikeIndex = 0;
		this.selectPurchaseMotorbikeIndex = _selectPurchaseMotorbikeIndex;
	}
	/// <summary>
	/// Key names must match LoadMotorbike exactly; renaming one side makes that field load as 0.
	/// </summary>
	public void SavePurchaseMotorbikes () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;

		PlayerPrefsTool.SetList<PurchaseMotorbike>("purchaseMotorbikes", this._purchaseMotorbikes, delegate(PurchaseMotorbike Purchase) {
			PlayerPrefsTool.Set("ID", Purchase.ID);

			PlayerPrefsTool.Set("mileage", Purchase.mileage);
			PlayerPrefsTool.Set("engineOilID", Purchase.engineOilID);
			PlayerPrefsTool.Set("mileageAfterEngineOilChange", Purchase.mileageAfterEngineOilChange);
			PlayerPrefsTool.Set("tireID", Purchase.tireID);
			PlayerPrefsTool.Set("mileageAfterTireChange", Purchase.mileageAfterTireChange);

			PlayerPrefsTool.Set("upgradeSpeedLevel", Purchase.upgradeSpeedLevel);
			PlayerPrefsTool.Set("upgradeTorqueLevel", Purchase.upgradeTorqueLevel);
			PlayerPrefsTool.Set("upgradeCurveLevel", Purchase.upgradeCurveLevel);
			PlayerPrefsTool.Set("upgradeBrakeLevel", Purchase.upgradeBrakeLevel);
		});
		
		PlayerPrefsTool.Save();
	}
	public void SaveSelectPurchaseMotorbikeIndex () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		PlayerPrefsTool.Set("selectPurchaseMotorbikeIndex", this.selectPurchaseMotorbikeIndex);
		
		PlayerPrefsTool.Save();
	}
	/// <summary>
	/// Callers use this before AddPurchaseMotorbike, which itself does not reject duplicates.
	/// </summary>
	public bool ContainsPurchaseMotorbike (int ID) {
		foreach (PurchaseMotorbike Purchase in this._purchaseMotorbikes) {
			if (Purchase.ID == ID)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Same append, sort and re-index steps as AddPurchaseHelmet; the new bike starts with zero
	/// mileage and zero upgrade levels.
	/// </summary>
	public int AddPurchaseMotorbike (int ID, int engineOilID, int tireID) {
		this._purchaseMotorbikes.Add(new PurchaseMotorbike(ID, engineOilID, tireID));
		this._purchaseMotorbikes.Sort (delegate(PurchaseMotorbike a, PurchaseMotorbike b) {
			if (a.dataIndex > b.dataIndex) {
				return 1;
			} else if (a.dataIndex < b.dataIndex) {
				return -1;
			} else {
				return 0;
			}
		});
		
		int targetPositionIndex = 0;
		int index = 0;
		foreach (PurchaseMotorbike PurchaseMotorbike in this._purchaseMotorbikes) {
			if (this.selectPurchaseMotorbike == PurchaseMotorbike) {
				this._selectPurchaseMotorbikeIndex = index;
			}
			if (PurchaseMotorbike.ID == ID) {
				targetPositionIndex = index;
			}
			index++;
		}
		return targetPositionIndex;
	}
	#endregion
	#region NotifyReward
	public bool isHaveNotifyReward {
		get {
			return this.notifyRewardDatas.Count > 0;
		}
	}
	/// <summary>
	/// Also re-arms ReadNotifyReward so the next Load checks the push deep link again.
	/// </summary>
	public void InitializeNotifyReward () {
		this.notifyRewardDatas.Clear();
		this._readNotifyReward = true;
	}
	/// <summary>
	/// A missing value keeps the current dictionary, and an exception while parsing clears it.
	/// </summary>
	public void LoadNotifyReward () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		string notifyRewardDatas = PlayerPrefsTool.GetString("notifyRewardDatas", null);
		if (string.IsNullOrEmpty(notifyRewardDatas))
			return;
		try {
			this.notifyRewardDatas = MiniJSONV.Json.Deserialize(notifyRewardDatas) as Dictionary<string, object>;
		} catch {
			this.notifyRewardDatas.Clear();
		}
	}
	/// <summary>
	/// A serialization exception is ignored and the previous value stays stored.
	/// </summary>
	public void SaveNotifyReward () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		try {
			PlayerPrefsTool.Set("notifyRewardDatas", MiniJSONV.Json.Serialize(this.notifyRewardDatas));
		} catch {}
		PlayerPrefsTool.Save();
	}
	/// <summary>
	/// The flag is cleared before the try, so a failing deep link is not retried until the next
	/// Initialize. Each key in the link's JSON object replaces any pending reward with the same
	/// key.
	/// </summary>
	public void ReadNotifyReward () {
		if (!this._readNotifyReward)
			return;
		this._readNotifyReward = false;
		try {
			string linkURL = IGAWorksHelper.GetLiveOpsPushDeepLink();
			if (!string.IsNullOrEmpty(linkURL)) {
				Dictionary<string, object> data = MiniJSONV.Json.Deserialize(linkURL) as Dictionary<string, object>;
				foreach (KeyValuePair<string, object> pair in data) {
					if (this.notifyRewardDatas.ContainsKey(pair.Key))
						this.notifyRewardDatas.Remove(pair.Key);
					this.notifyRewardDatas.Add(pair.Key, pair.Value);
				}
			}
		} catch {}
	}
	/// <summary>
	/// Takes the first entry the dictionary enumerates, removes it and parses its value as an int.
	/// For "coin", "oil" or "helmet" with a positive value, the amount is added and the remaining
	/// rewards are saved in one batch, and image gets a fixed label. Empty, unparsable,
	/// non-positive and unknown entries return false, but they are already removed from memory.
	/// </summary>
	public bool ProcessNotifyReward (out string image, out int value) {
		image = null;
		value = 0;
		KeyValuePair<string, object> notifyReward = new KeyValuePair<string, object>(null, null);
		foreach (KeyValuePair<string, object> pair in this.notifyRewardDatas) {
			notifyReward = pair;
			break;
		}
		if (string.IsNullOrEmpty(notifyReward.Key))
			return false;
		
		this.notifyRewardDatas.Remove(notifyReward.Key);
		try {
			value = int.Parse(notifyReward.Value.ToString());
		} catch {
			return false;
		}
		if (value > 0) {
			// The amount is copied because C# does not allow an anonymous method to capture an out
			// parameter.
			int Value = value;
			switch (notifyReward.Key) {
			case "coin":
				image = "(Coin) 5000";
				PlayerPrefsTool.Save(delegate {
					GameData.instance.coin.value += Value;
					SaveNotifyReward();
					return true;
				});
				return true;
			case "oil":
				image = "(Oil) 10";
				PlayerPrefsTool.Save(delegate {
					GameData.instance.oil.value += Value;
					SaveNotifyReward();
					return true;
				});
				return true;
			case "helmet":
				image = "(Play Helmet) 5";
				PlayerPrefsTool.Save(delegate {
					GameData.instance.helmet.value += Value;
					SaveNotifyReward();
					return true;
				});
				return true;
			}
		}
		return false;
	}
	#endregion
	#region Oil
	/// <summary>
	/// Gives every product its full tries; unlimited products keep -1.
	/// </summary>
	public void InitializeOil () {
		foreach (OilData data in this.oilDatas) {
			data.try_ = data.maxTry;
		}
	}
	/// <summary>
	/// One character per limited product in array order, as written by SaveOil; unlimited products
	/// consume no character, and reading stops when the string runs out.
	/// </summary>
	public void LoadOil () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		string str = PlayerPrefsTool.GetString("oilDatas", null);
		if (string.IsNullOrEmpty(str))
			return;
		
		int index = 0;
		foreach (OilData data in this.oilDatas) {
			if (data.maxTry == -1)
				continue;
			data.try_ = CharTool.ToInteger(str[index]);
			if (++index >= str.Length)
				return;
		}
	}

	/// <summary>
	/// Only products with limited tries are written, each as a single digit, so tries must stay at
	/// 9 or below. Example: maxTry {-1, 3, 1} with tries {-1, 2, 0} gives "20".
	/// </summary>
	public void SaveOil () {
		StringBuilderTool.Empty();
		foreach (OilData data in this.oilDatas) {
			if (data.maxTry == -1)
				continue;
			StringBuilderTool.sb.Append(data.try_ <= -1 ? "-" : data.try_.ToString());
		}
		
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		PlayerPrefsTool.Set("oilDatas", StringBuilderTool.sb.ToString());
		PlayerPrefsTool.Save();
	}

	/// <summary>
	/// 미리보여줄 오일관련 리스트를 짠다.
	/// </summary>
	public void BuildShowOilDatas () {
		this.showOilDatas.Clear();
		foreach (OilData oilData in this.oilDatas) {
			if (oilData.platform == Platform.iOS)
				continue;
			if (oilData.advertise ||
				(oilData.level.min == 0 || oilData.level.Contains(this.level.value)) &&
				(oilData.maxTry == -1 || oilData.try_ > 0))
				this.showOilDatas.Add(oilData);
		}
	}
	/// <summary>
	/// 오일 상품의 남은 시도 횟수를 줄인다.
	/// </summary>
	public void TakeOil (OilData data) {
		// Only limited, non-advertise products lose a try, and nothing is saved here.
		if (data.advertise || data.maxTry == -1) {
		} else {
			data.try_--;
		}
	}
	#endregion
	#region GameSpeed
	/// <summary>
	/// 토크로 게임 속도(timeScale 속도)를 구한다.
	/// </summary>
	/// <param name="torque">Torque.</param>
	public float GetTimeScale (float torque) {
		// Linear map in which torque at torqueRange.max gives 1 and torque at torqueRange.min
		// gives maxTimeScale, so weaker bikes run the game faster. Example: range 100 to 300 with
		// maxTimeScale 1.5 gives 1 + 100 × 0.0025 = 1.25 at torque 200. Results below 1 are raised
		// to 1, but torque below the minimum is not capped, so torque 50 gives 1.625.
		float timeScale = 1f + ((this.gameSpeedData.torqueRange.max - torque) * ((this.gameSpeedData.maxTimeScale - 1f) / (this.gameSpeedData.torqueRange.max - this.gameSpeedData.torqueRange.min)));
		return timeScale < 1f ? 1f : timeScale;
	}
	/// <summary>
	/// mapName 에 해당하는 MapAIBalanceData 데이터를 불러온다 (없으면 null).
	/// </summary>
	/// <param name="mapName"></param>
	public MapAIBalanceData GetMapAIBalanceData (string mapName) {
		// Returns the first entry with an exactly matching map name, or null.
		foreach (MapAIBalanceData mapAIBalanceData in this.mapAIBalanceDatas) {
			if (mapAIBalanceData.mapName == mapName) {
				return mapAIBalanceData;
			}
		}
		return null;
	}
	/// <summary>
	/// position 에 해당하는 MapAIPositionBalanceData 데이터를 불러온다 (넘어서면 가장 마지막 인덱스).
	/// 인덱스 - 0 부터 시작
	/// </summary>
	/// <param name="position"></param>
	public MapAIPositionBalanceData GetMapAIPositionBalanceData (int position) {
		// position must be 0 or more and the array non-empty; e.g. with 3 entries, position 5 uses
		// index 2.
		return this.mapAIPositionBalanceDatas[position < this.mapAIPositionBalanceDatas.Length ? position : this.mapAIPositionBalanceDatas.Length - 1];
	}
	#endregion
	#region Rider
	/// <summary>
	/// Same max-plus-one rule as newEngineOilID, over riderDatas.
	/// </summary>
	public int newRiderID {
		get {
			int ID = 0;
			foreach (RiderData data in this.riderDatas) {
				if (data.ID != -1 && ID <= data.ID) {
					ID = data.ID + 1;
				}
			}
			return ID;
		}
	}
	/// <summary>
	/// True when any rider is flagged newProduct.
	/// </summary>
	public bool isNewRiderProduct {
		get {
			foreach (RiderData data in this.riderDatas) {
				if (data.newProduct) {
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <returns>The rider.</returns>
	/// <param name="ID">ID.</param>
	public RiderController CreateRider (int ID) {
		// Returns a clone of the rider prefab, or null for an unknown ID.
		foreach (RiderData RiderData in this.riderDatas) {
			if (RiderData.ID == ID) {
				return GameObjectTool.Instantiate<RiderController>(RiderData.prefab, false);
			}
		}
		return null;
	}
	/// <summary>
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <returns>The rider.</returns>
	/// <param name="riderID">Rider I.</param>
	/// <param name="suitID">Suit I.</param>
	/// <param name="helmetID">Helmet I.</param>
	public RiderController CreateRider (int riderID, int suitID, int helmetID) {
		// All three IDs must exist, because each result is used without a null check; the suit
		// only lends its material, while the helmet clone is parented to the rider.
		RiderController riderController = CreateRider(riderID);
		SetSuitToRider(riderController, CreateSuit(suitID));
		SetHelmetToRider(riderController, CreateHelmet(helmetID));
		return riderController;
	}
	/// <summary>
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <returns>The random rider.</returns>
	public RiderController CreateRandomRider () {
		// Uniform pick over all riders, with no platform filter.
		RiderData RiderData = this.riderDatas[Random.Range(0, this.riderDatas.Length)];
		return GameObjectTool.Instantiate<RiderController>(RiderData.prefab, false);
	}
	/// <summary>
	/// data 에서 Rider.ID 가 ID 인 data 의 index 을 리턴한다 (없으면 -1).
	/// </summary>
	/// <returns>The rider data index.</returns>
	/// <param name="ID">ID.</param>
	public int GetRiderDataIndex (int ID) {
		for (int index = 0, count = this.riderDatas.Length; index < count; index++) {
			if (this.riderDatas[index].ID == ID) {
				return index;
			}
		}
		return -1;
	}
	/// <summary>
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <returns>The random rider suit helmet.</returns>
	public RiderController CreateRandomRiderSuitHelmet () {
		// The helmet goes through CreateRandomHelmet, so its reroll rule applies here too.
		RiderController riderController = CreateRandomRider();
		SetSuitToRider(riderController, CreateRandomSuit());
		SetHelmetToRider(riderController, CreateRandomHelmet());
		return riderController;
	}
	/// <summary>
	/// With destroy true, setting the index to -1 also destroys the current rider object.
	/// </summary>
	private void InitializeRider (bool destroy) {
		this._purchaseRiders.Clear();
		this._purchaseRiders.Add(new PurchaseRider(this.DEFAULT_RIDER_ID));
		if (destroy)
			this.selectPurchaseRiderIndex = -1;
	}
	/// <summary>
	/// Same load pattern as LoadHelmet; it runs before LoadSuit and LoadHelmet so their setters
	/// find a rider to attach to.
	/// </summary>
	private void LoadRider () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		PlayerPrefsTool.GetList<PurchaseRider>("purchaseRiders", this._purchaseRiders, delegate {
			return new PurchaseRider(PlayerPrefsTool.GetInt("ID", 0));
		});
		if (this._purchaseRiders.Count <= 0)
			this._purchaseRiders.Add(new PurchaseRider(this.DEFAULT_RIDER_ID));
		int _selectPurchaseRiderIndex = PlayerPrefsTool.GetInt("selectPurchaseRiderIndex", 0);
		if (_selectPurchaseRiderIndex < 0 || _selectPurchaseRiderIndex >= this._purchaseRiders.Count)
			_selectPurchaseRiderIndex = 0;
		this.selectPurchaseRiderIndex = _selectPurchaseRiderIndex;
	}
	/// <summary>
	/// Only each entry's ID is stored.
	/// </summary>
	public void SavePurchaseRiders () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;

		PlayerPrefsTool.SetList<PurchaseRider>("purchaseRiders", this._purchaseRiders, delegate(PurchaseRider Purchase) {
			PlayerPrefsTool.Set("ID", Purchase.ID);
		});
		
		PlayerPrefsTool.Save();
	}
	public void SaveSelectPurchaseRiderIndex () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		PlayerPrefsTool.Set("selectPurchaseRiderIndex", this.selectPurchaseRiderIndex);
		
		PlayerPrefsTool.Save();
	}
	public bool ContainsPurchaseRider (int ID) {
		foreach (PurchaseRider Purchase in this._purchaseRiders) {
			if (Purchase.ID == ID)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Same append, sort and re-index steps as AddPurchaseHelmet.
	/// </summary>
	public int AddPurchaseRider (int ID) {
		this._purchaseRiders.Add(new PurchaseRider(ID));
		this._purchaseRiders.Sort (delegate(PurchaseRider a, PurchaseRider b) {
			if (a.dataIndex > b.dataIndex) {
				return 1;
			} else if (a.dataIndex < b.dataIndex) {
				return -1;
			} else {
				return 0;
			}
		});
		
		int targetPositionIndex = 0;
		int index = 0;
		foreach (PurchaseRider PurchaseRider in this._purchaseRiders) {
			if (this.selectPurchaseRider == PurchaseRider) {
				this._selectPurchaseRiderIndex = index;
			}
			if (PurchaseRider.ID == ID) {
				targetPositionIndex = index;
			}
			index++;
		}
		return targetPositionIndex;
	}
	#endregion
	#region Suit
	/// <summary>
	/// Same max-plus-one rule as newEngineOilID, over suitDatas.
	/// </summary>
	public int newSuitID {
		get {
			int ID = 0;
			foreach (SuitData data in this.suitDatas) {
				if (data.ID != -1 && ID <= data.ID) {
					ID = data.ID + 1;
				}
			}
			return ID;
		}
	}
	/// <summary>
	/// True when any suit is flagged newProduct.
	/// </summary>
	public bool isNewSuitProduct {
		get {
			foreach (SuitData data in this.suitDatas) {
				if (data.newProduct) {
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Returns the prefab's own GameObject, not a clone; SetSuitToRider only reads its material.
	/// </summary>
	public GameObject CreateSuit (int ID) {
		foreach (SuitData suitData in this.suitDatas) {
			if (suitData.ID == ID) {
				return suitData.prefab.gameObject;
			}
		}
		return null;
	}
	/// <summary>
	/// Uniform pick that returns the prefab itself.
	/// </summary>
	public GameObject CreateRandomSuit () {
		SuitData suitData = this.suitDatas[Random.Range(0, this.suitDatas.Length)];
		return suitData.prefab;
	}
	/// <summary>
	/// data 에서 SuitData.ID 가 ID 인 data 의 index 을 리턴한다 (없으면 -1).
	/// </summary>
	/// <returns>The suit data index.</returns>
	/// <param name="ID">ID.</param>
	public int GetSuitDataIndex (int ID) {
		for (int index = 0, count = this.suitDatas.Length; index < count; index++) {
			if (this.suitDatas[index].ID == ID) {
				return index;
			}
		}
		return -1;
	}
	/// <summary>
	/// RiderController에 슈트를 장착할 때 Suit의 데이터들이 참조되어 사용되므로,
	/// 동일한 룰에 의해 무조건 이 함수를 이용해서 장착시켜야 한다.
	/// </summary>
	public void SetSuitToRider (RiderController rider, GameObject suit) {
		// Shares the suit's material with the rider's suit renderer; the suit object is never
		// attached to the rider.
		rider.modelOriginal.suit.renderer.sharedMaterial = suit.renderer.sharedMaterial;
	}
	
	/// <summary>
	/// Leaves only the default suit purchase; with destroy true the selection is cleared.
	/// </summary>
	private void InitializeSuit (bool destroy) {
		this._purchaseSuits.Clear();
		this._purchaseSuits.Add(new PurchaseSuit(this.DEFAULT_SUIT_ID));
		if (destroy)
			this.selectPurchaseSuitIndex = -1;
	}
	/// <summary>
	/// Same load pattern as LoadHelmet, reading saved suit IDs.
	/// </summary>
	private void LoadSuit () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		PlayerPrefsTool.GetList<PurchaseSuit>("purchaseSuits", this._purchaseSuits, delegate {
			return new PurchaseSuit(PlayerPrefsTool.GetInt("ID", 0));
		});
		if (this._purchaseSuits.Count <= 0)
			this._purchaseSuits.Add(new PurchaseSuit(this.DEFAULT_SUIT_ID));
		int _selectPurchaseSuitIndex = PlayerPrefsTool.GetInt("selectPurchaseSuitIndex", 0);
		if (_selectPurchaseSuitIndex < 0 || _selectPurchaseSuitIndex >= this._purchaseSuits.Count)
			_selectPurchaseSuitIndex = 0;
		this.selectPurchaseSuitIndex = _selectPurchaseSuitIndex;
	}
	public void SavePurchaseSuits () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;

		PlayerPrefsTool.SetList<PurchaseSuit>("purchaseSuits", this._purchaseSuits, delegate(PurchaseSuit Purchase) {
			PlayerPrefsTool.Set("ID", Purchase.ID);
		});
		
		PlayerPrefsTool.Save();
	}
	public void SaveSelectPurchaseSuitIndex () {
		PlayerPrefsTool.category = GameData.playerPrefsCategory;
		
		PlayerPrefsTool.Set("selectPurchaseSuitIndex", this.selectPurchaseSuitIndex);
		
		PlayerPrefsTool.Save();
	}
	public bool ContainsPurchaseSuit (int ID) {
		foreach (PurchaseSuit Purchase in this._purchaseSuits) {
			if (Purchase.ID == ID)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Same append, sort and re-index steps as AddPurchaseHelmet.
	/// </summary>
	public int AddPurchaseSuit (int ID) {
		this._purchaseSuits.Add(new PurchaseSuit(ID));
		this._purchaseSuits.Sort (delegate(PurchaseSuit a, PurchaseSuit b) {
			if (a.dataIndex > b.dataIndex) {
				return 1;
			} else if (a.dataIndex < b.dataIndex) {
				return -1;
			} else {
				return 0;
			}
		});
		
		int targetPositionIndex = 0;
		int index = 0;
		foreach (PurchaseSuit PurchaseSuit in this._purchaseSuits) {
			if (this.selectPurchaseSuit == PurchaseSuit) {
				this._selectPurchaseSuitIndex = index;
			}
			if (PurchaseSuit.ID == ID) {
				targetPositionIndex = index;
			}
			index++;
		}
		return targetPositionIndex;
	}
	#endregion
	#region Tire
	/// <summary>
	/// 추가될 tire data 의 ID
	/// </summary>
	/// <value>The new tire I.</value>
	public int newTireID {
		// Same max-plus-one rule as newEngineOilID, over tireDatas.
		get {
			int ID = 0;
			foreach (PerformanceData data in this.tireDatas) {
				if (data.ID != -1 && ID <= data.ID) {
					ID = data.ID + 1;
				}
			}
			return ID;
		}
	}
	/// <summary>
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <returns>The tire.</returns>
	/// <param name="ID">ID.</param>
	public GameObject CreateTire (int ID) {
		// Returns the prefab's own GameObject, not a clone, or null; only its material is used by
		// SetTireToMotorbike.
		foreach (PerformanceData performanceData in this.tireDatas) {
			if (performanceData.ID == ID) {
				return performanceData.prefab.gameObject;
			}
		}
		return null;
	}
	/// <summary>
	/// data 의 사용 가능한 타이어 개수 범위 안에서 아무거나 1개를 리턴한다.
	/// 재사용시 GameObjectTool.Instantiate 및 GameObjectTool.DontDestroyOnLoad 하여 사용할 것. (반드시)
	/// </summary>
	/// <returns>The random tire.</returns>
	/// <param name="data">Motorbike data.</param>
	public GameObject CreateRandomTire (MotorbikeData data) {
		// The random index runs from 0 to usableTireIDs.Length - 1 and is applied to tireDatas
		// directly, so tireDatas must hold at least that many entries.
		return this.tireDatas[Random.Range(0, data.usableTireIDs.Length)].prefab.gameObject;
	}
	/// <summary>
	/// Same rule as GetBestEngineOil: the highest-index entry of the class, otherwise entry 0.
	/// </summary>
	public PerformanceData GetBestTire (string class_ = null) {
		for (int index = this.tireDatas.Length - 1; index >= 0; index--) {
			if (this.tireDatas[index].class_ == class_) {
				return this.tireDatas[index];
			}
		}
		return this.tireDatas[0];
	}
	/// <summary>
	/// data 에서 PerformanceData.ID 가 ID 인 data 의 index 을 리턴한다 (없으면 -1).
	/// </summary>
	/// <returns>The tire data index.</returns>
	/// <param name="ID">ID.</param>
	public int GetTireDataIndex (int ID) {
		for (int index = 0, count = this.tireDatas.Length; index < count; index++) {
			if (this.tireDatas[index].ID == ID) {
				return index;
			}
		}
		return -1;
	}
	/// <summary>
	/// data 에서 MotorbikeData.usableTireIDs 가 ID 인 data 의 index 을 리턴한다 (없으면 -1).
	/// </summary>
	/// <returns>The tire sub data index.</returns>
	/// <param name="motorbikeData">Motorbike data.</param>
	/// <param name="ID">ID.</param>
	public int GetTireSubDataIndex (MotorbikeData motorbikeData, int ID) {
		// Position of the ID within the bike's own usable-tire list, not within tireDatas.
		for (int index = 0, count = motorbikeData.usableTireIDs.Length; index < count; index++) {
			if (motorbikeData.usableTireIDs[index] == ID) {
				return index;
			}
		}
		return -1;
	}
	/// <summary>
	/// data 에서 PerformanceData.ID 가 ID 인 data 를 리턴한다 (없으면 null).
	/// </summary>
	/// <returns>The tire data.</returns>
	/// <param name="ID">ID.</param>
	public PerformanceData GetTireData (int ID) {
		// First tire entry with the ID, or null; PurchaseMotorbike keeps the result as tireData.
		foreach (PerformanceData data in this.tireDatas) {
			if (data.ID == ID) {
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// MotorbikeController의 바퀴에 타이어를 장착할 때 Tire의 데이터들이 참조되어 사용되므로,
	/// 동일한 룰에 의해 무조건 이 함수를 이용해서 장착시켜야 한다.
	/// </summary>
	public void SetTireToMotorbike (MotorbikeController motorbike, GameObject tire) {
		// Copies the tire prefab's shared material onto every non-null front and rear wheel
		// renderer, and skips empty slots.
		Material material = tire.renderer.sharedMaterial;
		foreach (Renderer renderer in motorbike.modelOriginal.frontTires) {
			if (renderer != null)
				renderer.sharedMaterial = material;
		}
		foreach (Renderer renderer in motorbike.modelOriginal.rearTires) {
			if (renderer != null)
				renderer.sharedMaterial = material;
		}
	}
	#endregion
	#region UpgradePiece
	/// <summary>
	/// 업그레이드 조각들을 가져온다.
	/// 한 번에 적용가능한 상한선이 있어서 이 상한치를 넘는 오버된 값은 강제로 잘린다.
	/// </summary>
	public static void GetRandomUpgradePieces (int count, int[] pieces) {
		// Splits count into random chunks, caps each chunk at
		// GET_RANDOM_UPGRADE_PIECES_ONE_TIME_ADD_LIMIT, and adds it to one of the four slots, so
		// pieces needs at least 4 entries and is added to, not cleared. The capped part stays in
		// count for later rounds, so the slots gain exactly count in total. Example: count 25 and
		// draws 18, 3, 12, 2 add 10, 3, 10 and 2.
		while (count > 0) {
			int value = UnityEngine.Random.Range(0, count + 1);
			if (value > GET_RANDOM_UPGRADE_PIECES_ONE_TIME_ADD_LIMIT)
				value = GET_RANDOM_UPGRADE_PIECES_ONE_TIME_ADD_LIMIT;
			count -= value;
			pieces[UnityEngine.Random.Range(0, 4)] += value;
		}
	}
	#endregion
	#region WorldRecord
	/// <summary>
	/// Creates a fresh leaderboard for each world record on every Initialize, using the ID for the
	/// current game service.
	/// </summary>
	public void InitializeWorldRecord () {
		foreach (WorldRecordData worldRecordData in this.worldRecordDatas) {
			worldRecordData.leaderboard = LeaderboardHelper.instance.NewLeaderboard(worldRecordData.gameServiceID);
		}
	}
	/// <summary>
	/// 일일 강제 리셋.
	/// </summary>
	public void ResetWorldRecord () {
		// Restores the daily world-record tries and the ad counter to their maximums inside one
		// save batch.
		PlayerPrefsTool.Save(delegate {
			this.worldRecord.dayTry = this.worldRecord.dayMaxTry;
			this.worldRecordAdvertise.value = this.worldRecordAdvertise.max;
			return true;
		});
	}
	#endregion
}
