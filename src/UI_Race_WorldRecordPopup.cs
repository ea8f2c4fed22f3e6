/*
 * Shows a popup when world record attempts run out, offering an ad that grants one extra attempt,
 * and attaches a component that keeps the ad button current. In the popup callback, button id "1"
 * checks the daily ad allowance and plays the ad. On a completed view it saves one more world
 * record try and one fewer ad try. The component refreshes the button once at creation and then on
 * a timer in Update. It shows the remaining ad count, or disables the button and shows the charge
 * time while a charge is pending.
 */
using UnityEngine;

using System;

public class UI_Race_WorldRecordPopup : MonoBehaviour {
	public static UI_Popup Show(Action onRefresh = null) {
		var ui_Popup = UI_Popup.Show(UI_Popup.DEFAULT_TITLE, StringBuilderTool.empty.Append("It exceeds the number of available world-record day.\nAfter viewing the ad, you can earn a one-time passes.").ToString(), new string[] {"ADVERTISE", "OK"}, new Color[] {UI_Popup.DEFAULT_BUTTON_COLOR, UI_Popup.DEFAULT_BUTTON_HIGHLIGHT1_COLOR}, new Color[] {UI_Popup.DEFAULT_BUTTON_LABLE_BLACK_COLOR, UI_Popup.DEFAULT_BUTTON_LABLE_WHITE_COLOR}, (ui_Popup1, button1) => {
			// Only id "1" leads to the ad flow; every other id just closes the popup.
			if (button1 == "1") {
				// When isDayTry is false no ad passes remain today, so only an auto-closing notice
				// is shown.
				if (!GameData.instance.worldRecordAdvertise.isDayTry) {
					UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "You can use the next day.", true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
				} else {
					IGAWorksHelper.instance.AdbrixRetention("ad_touch_enter_worldrecord");
					UI_Advertise.Show(UI_Advertise.Type.Vungle, null, false, result => {
						// Any result other than Complete, such as a skipped or failed ad, grants
						// nothing.
						if (result != UI_Advertise.Result.Complete) {
							return;
						}
						// The grant happens inside PlayerPrefsTool.Save: one more world record
						// try, the ad value reset to 0, one ad try spent, then UpdateAll.
						PlayerPrefsTool.Save(() => {
							++GameData.instance.worldRecord.dayTry;
							GameData.instance.worldRecordAdvertise.value = 0;
							--GameData.instance.worldRecordAdvertise.dayTry;
							GameData.instance.worldRecordAdvertise.UpdateAll();
							return true;
						});
					});
					// Called after UI_Advertise.Show returns, independent of the ad result
					// callback.
					if (onRefresh != null) {
						onRefresh();
					}
				}
			}
			ui_Popup1.Close();
		}, true, 0F);
		var comp = ComponentTool.AddComponent<UI_Race_WorldRecordPopup>(ui_Popup);
		// Button 0 is the ADVERTISE button; entries 0 and 2 of its monoBehaviours are cast to the
		// button and its label, which depends on the button prefab.
		comp._UI_advertiseButton = ui_Popup.UI_buttons[0].monoBehaviours[0] as UIButton;
		comp._UI_advertiseLabel = ui_Popup.UI_buttons[0].monoBehaviours[2] as UILabel;
		comp._advertise = GameData.instance.worldRecordAdvertise;
		// Passing true bypasses the timer, so the label is correct on the first frame.
		comp.UpdateAdvertiseRefrsh(true);
		return ui_Popup;
	}

	UIButton _UI_advertiseButton;
	UILabel _UI_advertiseLabel;
	TimeItemData _advertise;
	string _advertiseRefreshTime;
	/// <summary>
	/// Starts at -1, which matches the plain ADVERTISE text; if dayTry is also -1, the text is
	/// never rebuilt.
	/// </summary>
	int _advertiseDayTry = -1;
	string _advertiseText = Localization.Get("ADVERTISE");
	TimeCount _updateAdvertiseRefreshTimeCount = new TimeCount(0.5F, false);

	#region MonoBehaviour

	protected void Update() {
		UpdateAdvertiseRefrsh();
	}

	#endregion

	void UpdateAdvertiseRefrsh(bool ignoreUpdate = false) {
		// Outside the forced first call, the body runs only when the TimeCount built with 0.5
		// reports ready after adding this frame's deltaTime.
		if (!ignoreUpdate && !_updateAdvertiseRefreshTimeCount.Update(Time.deltaTime))
			return;
		_advertise.UpdateDayTry();
		if (_advertiseDayTry != _advertise.dayTry) {
			_advertiseDayTry = _advertise.dayTry;
			_advertiseText = _advertiseDayTry == -1 ? Localization.Get("ADVERTISE") : string.Format(Localization.Get("ADVERTISE ({0})"), _advertiseDayTry);
		}
		if (_advertise.UpdateCharge()) {
			_advertiseRefreshTime = _advertise.viewTime;
		} else {
			_advertiseRefreshTime = null;
		}
		// The button is disabled only while day tries remain and a charge time is pending. With no
		// day tries it stays enabled, so a click shows the next-day notice.
		if (_advertise.isDayTry && _advertiseRefreshTime != null) {
			if (_UI_advertiseButton.isEnabled) {
				_UI_advertiseButton.isEnabled = false;
			}
			_UI_advertiseLabel.text = _advertiseRefreshTime;
		} else {
			if (!_UI_advertiseButton.isEnabled) {
				_UI_advertiseButton.isEnabled = true;
			}
			_UI_advertiseLabel.text = _advertiseText;
		}
	}
}

/// <summary>
/// One leaderboard row: flag, class badge, user name and total lap time, laid out as a group
/// centered on x = 0.
/// </summary>
public class UI_Race_WorldRecordRecordUILinker : MonoBehaviour {
	public static readonly float FLAG_SPACE = 10F;
	public static readonly float CLASS_SPACE = 10F;
	public static readonly float USER_NAME_SPACE = 20F;

	public GameObject root;
	public UISprite flag;
	public UISprite classGuide;
	public UILabel class_;
	public UILabel userName;
	public UILabel totalLapTime;
	bool _more;
	/// <summary>
	/// These static fields are scratch values shared by every row and overwritten by each Set call.
	/// </summary>
	static float _width;
	static float _overWidth;
	static float _flagWidth;
	static float _classGuideWidth;
	static float _userNameWidth;
	static float _totalLapTimeWidth;
	static float _x;

	#region Handle

	/// <summary>
	/// Copies another row's x positions so columns line up; a row showing the three-dot marker
	/// keeps its centered layout.
	/// </summary>
	public void AlignBy(UI_Race_WorldRecordRecordUILinker worldRecordRecordUILinker) {
		if (_more) {
			return;
		}
		TransformTool.LocalPositionX(flag.transform, worldRecordRecordUILinker.flag.transform.localPosition.x);
		TransformTool.LocalPositionX(classGuide.transform, worldRecordRecordUILinker.classGuide.transform.localPosition.x);
		TransformTool.LocalPositionX(userName.transform, worldRecordRecordUILinker.userName.transform.localPosition.x);
		TransformTool.LocalPositionX(totalLapTime.transform, worldRecordRecordUILinker.totalLapTime.transform.localPosition.x);
	}

	public float Set(LeaderboardHelper.Leaderboard.ShowData data, float maxWidth) {
		_more = false;
		// A null userName makes a lap-time-only row with every other part hidden and given zero
		// width.
		if (data.userName == null) {
			flag.gameObject.SetActive(false);
			_flagWidth = 0F;
			classGuide.gameObject.SetActive(false);
			_classGuideWidth = 0F;
			userName.gameObject.SetActive(false);
			_userNameWidth = 0F;
			totalLapTime.text = data.totalLapTime;
			// A lap time of exactly the three-dot string is centered at 0 and skips the layout
			// pass below.
			if (data.totalLapTime == "···") {
				_more = true;
				totalLapTime.pivot = UIWidget.Pivot.Center;
				TransformTool.LocalPositionX(totalLapTime.transform, 0F);
			} else {
				totalLapTime.pivot = UIWidget.Pivot.Left;
			}
			totalLapTime.AssumeNaturalSize();
			_width = _totalLapTimeWidth = totalLapTime.width;
		} else {
			flag.gameObject.SetActive(true);
			flag.spriteName = data.country;
			_flagWidth = flag.width;
			classGuide.gameObject.SetActive(true);
			classGuide.color = UI_Shop.GetMotorbikeClassColor(data.class_);
			class_.color = classGuide.color;
			class_.text = data.class_;
			_classGuideWidth = classGuide.width;
			userName.gameObject.SetActive(true);
			userName.overflowMethod = UILabel.Overflow.ResizeFreely;
			userName.text = data.userName;
			userName.AssumeNaturalSize();
			_userNameWidth = userName.width;
			totalLapTime.text = data.totalLapTime;
			totalLapTime.pivot = UIWidget.Pivot.Left;
			totalLapTime.AssumeNaturalSize();
			_totalLapTimeWidth = totalLapTime.width;
			_width = _flagWidth + FLAG_SPACE + _classGuideWidth + CLASS_SPACE + _userNameWidth + USER_NAME_SPACE + _totalLapTimeWidth;
			// The excess is taken from the user name only, at most its full width. For example,
			// widths 30, 40, 120 and 80 give 310; with maxWidth 250 the name shrinks to 60 and the
			// width becomes 250.
			if (_width > maxWidth) {
				userName.overflowMethod = UILabel.Overflow.ClampContent;
				userName.overflowEllipsis = true;
				_overWidth = _width - maxWidth;
				if (_overWidth > _userNameWidth) {
					_overWidth = _userNameWidth;
				}
				_userNameWidth -= _overWidth;
				_width -= _overWidth;
				userName.SetDimensions((int)_userNameWidth, userName.height);
			}
		}
		if (!_more) {
			// The layout starts at -width/2 so the group is centered. Continuing the example: flag
			// at -125, class badge centered at -65, name at -35 and lap time at 45, ending at 125.
			_x = -_width / 2F;
			TransformTool.LocalPositionX(flag.transform, _x);
			_x += _flagWidth + FLAG_SPACE;
			TransformTool.LocalPositionX(classGuide.transform, _x + _classGuideWidth / 2F);
			_x += _classGuideWidth + CLASS_SPACE;
			TransformTool.LocalPositionX(userName.transform, _x);
			_x += _userNameWidth + USER_NAME_SPACE;
			TransformTool.LocalPositionX(totalLapTime.transform, _x);
		}
		return _width;
	}
	#endregion
}
