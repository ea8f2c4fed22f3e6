/*
 * Builds a reward explanation screen by cloning three template rows into campaign, world record
 * and practice columns, stacking each column from the top with fixed spacing. Only the campaign
 * value labels are kept, in a static array. CampaignContentsRefresh can then rewrite just those
 * texts when the campaign type toggle changes. World record rows are generated from the world
 * record reward list, and practice values are written once from the practice reward data. Start
 * selects the last opened campaign group and its highest enabled type, then runs the first
 * campaign refresh.
 */
using UnityEngine;

#region Linker

/// <summary>
/// Template row; each cloned row shows only the parts Start switches on: a title, one of the three
/// icons, or a value.
/// </summary>
public class UI_RaceRewardExplain_UILinker : MonoBehaviour {
	public Transform root;
	public UILabel title;
	public GameObject coinIcon;
	public GameObject oilIcon;
	public GameObject upgradeBoxIcon;
	public UILabel value;

	/// <summary>
	/// Places the clone at local y 207 plus y under root, so negative y moves it down; for example
	/// y = -28 gives local y 179.
	/// </summary>
	public UI_RaceRewardExplain_UILinker New(float y = 0F) {
		var clone = GameObjectTool.Instantiate<UI_RaceRewardExplain_UILinker>(gameObject, true);
		var clone_transform = clone.transform;
		clone_transform.parent = root;
		TransformTool.LocalPosition(clone_transform, 0F, 207F + y, 0F);
		// Unity keeps world scale when the parent changes, so the local scale is reset to one
		// after reparenting.
		clone_transform.localScale = Vector3Tool.one;
		return clone;
	}
}

#endregion

public class UI_RaceRewardExplain : UI_BasicMonitor {

	public UI.ToggleController UI_campaignClasss;
	public UI.ToggleController UI_campaignTypes;

	public UI_RaceRewardExplain_UILinker UI_campaignItem;
	public UI_RaceRewardExplain_UILinker UI_worldRecordItem;
	public UI_RaceRewardExplain_UILinker UI_practiceItem;

	/// <summary>
	/// Each *_HEIGHT is the step from a title row to its value row, and each *_SECTION_HEIGHT is
	/// the step from a value row to the next title. For the campaign column the rows fall at 0,
	/// -28, -68, -96, -136 and so on.
	/// </summary>
	public float CAMPAIGN_HEIGHT = 28F;
	public float CAMPAIGN_SECTION_HEIGHT = 40F;
	public float WORLD_RECORD_HEIGHT = 40F;
	public float WORLD_RECORD_SECTION_HEIGHT = 70F;
	public float PRACTICE_HEIGHT = 40F;
	public float PRACTICE_SECTION_HEIGHT = 70F;

	/// <summary>
	/// Filled in this order: EXP, positions 1 to 4 coins, clear coin. CampaignContentsRefresh
	/// writes its values in the same order, so the two sequences must stay in step.
	/// </summary>
	private static UILabel[] _campaignValues = new UILabel[7];

	#region Monobehaviour

	protected new void Start() {
		base.Start();

		#region Campaign
		UI_RaceRewardExplain_UILinker temp;
		var _campaignValueIndex = 0;
		var presentY = 0F;

		temp = UI_campaignItem.New(presentY);
		temp.title.text = StringBuilderTool.empty2.Append('[').Append(Localization.Get("Finished")).Append(']').ToString();
		temp.title.gameObject.SetActive(true);

		presentY -= CAMPAIGN_HEIGHT;
		temp = UI_campaignItem.New(presentY);
		temp.title.text = "EXP";
		temp.title.gameObject.SetActive(true);
		// The text stays null here and is set later by CampaignContentsRefresh.
		_campaignValues[_campaignValueIndex++] = temp.value;
		temp.value.text = null;
		temp.value.gameObject.SetActive(true);

		presentY -= CAMPAIGN_SECTION_HEIGHT;
		// Position 4 gets a trailing ~, so its row covers fourth and below; that row is paired
		// with rewardElsePositionCoin.
		for (int index = 1; index <= 4; ++index) {
			temp = UI_campaignItem.New(presentY);
			temp.title.text = StringBuilderTool.empty2.Append('[').Append(LapPositionToString(index)).Append(index == 4 ? "~]" : "]").ToString();
			temp.title.gameObject.SetActive(true);

			presentY -= CAMPAIGN_HEIGHT;
			temp = UI_campaignItem.New(presentY);
			temp.coinIcon.SetActive(true);
			_campaignValues[_campaignValueIndex++] = temp.value;
			temp.value.text = null;
			temp.value.gameObject.SetActive(true);

			presentY -= CAMPAIGN_SECTION_HEIGHT;
		}

		temp = UI_campaignItem.New(presentY);
		temp.title.text = StringBuilderTool.empty2.Append("[+").Append(Localization.Get("Clear")).Append(']').ToString();
		temp.title.gameObject.SetActive(true);
		presentY -= CAMPAIGN_HEIGHT;
		temp = UI_campaignItem.New(presentY);
		temp.coinIcon.SetActive(true);
		_campaignValues[_campaignValueIndex++] = temp.value;
		temp.value.text = null;
		temp.value.gameObject.SetActive(true);
		#endregion

		#region WorldRecord
		// Each column has its own template and root, so y restarts at 0.
		presentY = 0F;

		foreach (var reward in GameData.instance.worldRecordRewardDatas) {
			temp = UI_worldRecordItem.New(presentY);
			// If min equals max the title is a single place, such as [↑1st]. A max of -1 leaves
			// the range open, as in [↑4th~]. Any other pair gives a closed range, such as
			// [↑2nd~3rd].
			StringBuilderTool.empty2.Append("[↑").Append(LapPositionToString(reward.rank.min));
			if (reward.rank.min != reward.rank.max) {
				StringBuilderTool.sb2.Append('~');
				if (reward.rank.max != -1) {
					StringBuilderTool.sb2.Append(LapPositionToString(reward.rank.max));
				}
			}
			temp.title.text = StringBuilderTool.sb2.Append(']').ToString();
			temp.title.gameObject.SetActive(true);

			presentY -= WORLD_RECORD_HEIGHT;
			temp = UI_worldRecordItem.New(presentY);
			temp.oilIcon.SetActive(true);
			// N0 formats with group separators and no decimals, for example 12500 becomes 12,500.
			temp.value.text = reward.oil.ToString("N0");
			temp.value.gameObject.SetActive(true);
			presentY -= WORLD_RECORD_SECTION_HEIGHT;
		}
		#endregion

		#region Practice
		presentY = 0F;

		temp = UI_practiceItem.New(presentY);
		temp.title.text = StringBuilderTool.empty2.Append('[').Append(Localization.Get("Finished")).Append(']').ToString();
		temp.title.gameObject.SetActive(true);

		presentY -= PRACTICE_HEIGHT;
		temp = UI_practiceItem.New(presentY);
		temp.title.text = "EXP";
		temp.title.gameObject.SetActive(true);
		temp.value.text = GameData.instance.practiceRewardData.experience.ToString("N0");
		temp.value.gameObject.SetActive(true);

		presentY -= PRACTICE_HEIGHT;
		temp = UI_practiceItem.New(presentY);
		temp.coinIcon.SetActive(true);
		temp.value.text = GameData.instance.practiceRewardData.coin.ToString("N0");
		temp.value.gameObject.SetActive(true);

		presentY -= PRACTICE_HEIGHT;
		temp = UI_practiceItem.New(presentY);
		temp.upgradeBoxIcon.SetActive(true);
		// The finished row shows only the minimum upgrade pieces, while the new record row below
		// shows the min~max range.
		temp.value.text = GameData.instance.practiceRewardData.upgradePiece.min.ToString("N0");
		temp.value.gameObject.SetActive(true);

		presentY -= PRACTICE_SECTION_HEIGHT;
		temp = UI_practiceItem.New(presentY);
		temp.title.text = StringBuilderTool.empty2.Append('[').Append(Localization.Get("New Record")).Append(']').ToString();
		temp.title.gameObject.SetActive(true);

		presentY -= PRACTICE_HEIGHT;
		temp = UI_practiceItem.New(presentY);
		temp.title.text = "EXP";
		temp.title.gameObject.SetActive(true);
		temp.value.text = GameData.instance.practiceRewardData.newRecordExperience.ToString("N0");
		temp.value.gameObject.SetActive(true);

		presentY -= PRACTICE_HEIGHT;
		temp = UI_practiceItem.New(presentY);
		temp.coinIcon.SetActive(true);
		temp.value.text = GameData.instance.practiceRewardData.newRecordCoin.ToString("N0");
		temp.value.gameObject.SetActive(true);

		presentY -= PRACTICE_HEIGHT;
		temp = UI_practiceItem.New(presentY);
		temp.upgradeBoxIcon.SetActive(true);
		temp.value.text = StringBuilderTool.empty2.Append(GameData.instance.practiceRewardData.newRecordUpgradePiece.min.ToString("N0")).Append('~').Append(GameData.instance.practiceRewardData.newRecordUpgradePiece.max.ToString("N0")).ToString();
		temp.value.gameObject.SetActive(true);
		#endregion

		UI_campaignClasss.value = GameData.instance.lastOpenCampaignGroupIndex;
		var campaignGroupData = GameData.instance.campaignGroupDatas[UI_campaignClasss.value];
		// ResearchEnable runs before the pro and championship flags are read, so those flags are
		// current. The type is then the highest enabled one: 2 for championship, 1 for pro,
		// otherwise 0 for amateur.
		campaignGroupData.ResearchEnable();
		UI_campaignTypes.value = campaignGroupData.isChampionshipEnable ? 2 : (campaignGroupData.isProEnable ? 1 : 0);
		CampaignContentsRefresh();
	}
	#endregion

	#region Handle
	public override void OnBack() {
		base.OnBack();
		Close();
	}

	public void UI_OnCampaignTypeClick() {
		CampaignContentsRefresh();
	}
	#endregion

	/// <summary>
	/// Shows the first campaign of the selected group and type; any toggle value other than 1 or 2
	/// falls back to amateur.
	/// </summary>
	private void CampaignContentsRefresh() {
		var campaignGroupData = GameData.instance.campaignGroupDatas[UI_campaignClasss.value];
		GameData.CampaignData campaignData;
		switch (UI_campaignTypes.value) {
			default:
			case 0:
				campaignData = campaignGroupData.amateurs[0];
				break;
			case 1:
				campaignData = campaignGroupData.pros[0];
				break;
			case 2:
				campaignData = campaignGroupData.championships[0];
				break;
		}
		var index = 0;
		_campaignValues[index++].text = campaignData.rewardExperience.ToString("N0");
		_campaignValues[index++].text = campaignData.reward1PositionCoin.ToString("N0");
		_campaignValues[index++].text = campaignData.reward2PositionCoin.ToString("N0");
		_campaignValues[index++].text = campaignData.reward3PositionCoin.ToString("N0");
		_campaignValues[index++].text = campaignData.rewardElsePositionCoin.ToString("N0");
		_campaignValues[index++].text = campaignData.rewardClearCoin.ToString("N0");
	}

	/// <summary>
	/// Places 1 to 3 use localized ordinals; any other number is the digits followed by the
	/// localized Position_th suffix, for example 4 gives "4" plus that suffix.
	/// </summary>
	public static string LapPositionToString(int lapPosition) {
		switch (lapPosition) {
			case 1:
				return Localization.Get("1st");
			case 2:
				return Localization.Get("2nd");
			case 3:
				return Localization.Get("3rd");
			default:
				return StringBuilderTool.empty.Append(lapPosition).Append(Localization.Get("Position_th")).ToString();
		}
	}
}
