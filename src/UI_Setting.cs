/*
 * Loads the current GameSetting values into this settings screen's toggles and scroll bars on
 * Start, lets the player switch between its content panels, and writes everything back, saves and
 * closes when OnBack runs. Controller sensitivities are stored in the range 1 to
 * CONTROLLER_MAX_SENSITIVITY and mapped to and from a 0..1 scroll bar by the two conversion
 * helpers, which both Start and OnBack use. Choosing a controller type or reverse option shows the
 * matching sensitivity rows and mirrors the preview images. BGM, effect volume and language are
 * written to GameSetting as soon as they change; the other values are written only in OnBack.
 */
using UnityEngine;

public class UI_Setting : UI_BasicMonitor
{
	public UISprite UI_shadow;

	public UILabel UI_version;

	/// <summary>
	/// Content panels switched by ShowInside; the click handlers use index 0 for display, 1 for
	/// controller, 2 for audio, 3 for user and 4 for credits.
	/// </summary>
	public GameObject[] UI_insides;

	public UI.ToggleController UI_graphics;

	public UI.ToggleController UI_camera;

	public UI.ToggleController UI_drivingGuide;

	public UI.ToggleController UI_speedUnit;

	/// <summary>
	/// Its toggles are indexed by the int value of GameSetting.Controller, which ShowControllerType
	/// relies on when it reads toggles[(int)GameSetting.Controller.Button] and the others.
	/// </summary>
	public UI.ToggleController UI_controller;

	public Transform UI_controllerButton_Image;

	public Transform UI_controllerButton_HandleGripIcon;

	public Transform UI_controllerTouch1_Image;

	public UISprite UI_controllerTouch1_ArrowLeftRight;

	public UISprite UI_controllerTouch1_ArrowUpDown;

	public Transform UI_controllerTouch2_Image;

	public UISprite UI_controllerTouch2_ArrowLeftRight;

	public Transform UI_controllerAccelerometer1_Image;

	public Transform UI_controllerAccelerometer1_HandleGripIcon;

	public UISprite UI_controllerAccelerometer1_ArrowUp;

	public UISprite UI_controllerAccelerometer1_ArrowDown;

	public UISprite UI_controllerAccelerometer2_ArrowUp;

	public UISprite UI_controllerAccelerometer2_ArrowDown;

	public GameObject UI_buttonHandleSensitivityRoot;

	public UIScrollBar UI_buttonHandleSensitivity;

	public UILabel UI_buttonHandleSensitivityLabel;

	public GameObject UI_buttonAcceleratorSensitivityRoot;

	public UIScrollBar UI_buttonAcceleratorSensitivity;

	public UILabel UI_buttonAcceleratorSensitivityLabel;

	public GameObject UI_touchHandleSensitivityRoot;

	public UIScrollBar UI_touchHandleSensitivity;

	public UILabel UI_touchHandleSensitivityLabel;

	public GameObject UI_touchAcceleratorSensitivityRoot;

	public UIScrollBar UI_touchAcceleratorSensitivity;

	public UILabel UI_touchAcceleratorSensitivityLabel;

	public GameObject UI_accelerometerSensitivityRoot;

	public UIScrollBar UI_accelerometerSensitivity;

	public UILabel UI_accelerometerSensitivityLabel;

	public Transform UI_controllerReverseRoot;

	public UI.ToggleController UI_controllerReverse;

	public UIScrollBar UI_BGM;

	public UIScrollBar UI_effect;

	/// <summary>
	/// Template toggle cloned once per localize entry in Start and then destroyed; its
	/// MonoBehaviourLinker must hold the UIToggle first and the UILabel second.
	/// </summary>
	public UIToggle UI_baseLanguage;

	public UISprite UI_flag;

	public UILabel UI_credits;

	public UnityEngine.Color TITLE_FRAME_COLOR = ColorTool.IntColor(163, 47, 47);

	public UnityEngine.Color BLUR_DISABLE_SHADOW_COLOR = ColorTool.black;

	/// <summary>
	/// Top of the stored sensitivity range, which starts at 1, and also the step count of every
	/// sensitivity scroll bar; it must be greater than 1, since the conversions divide and multiply
	/// by it minus one.
	/// </summary>
	public int CONTROLLER_MAX_SENSITIVITY = 20;

	public float cameraFieldOfView = 30f;

	public UnityEngine.Vector3 cameraBasePosition = Vector3Tool.zero;

	public UnityEngine.Vector3 cameraBaseRotation = Vector3Tool.zero;

	public float cameraBeginRotationAngle = 45f;

	/// <summary>
	/// Built in code rather than serialized; Start fills its toggles array with the cloned language
	/// toggles.
	/// </summary>
	[System.NonSerialized]
	public UI.ToggleController UI_languages = new UI.ToggleController();

	protected new void Awake()
	{
		// OnBack is passed as both callbacks of the title frame, so either one saves the settings
		// and closes the screen.
		base.Awake();

		// 타이틀 프레임
		UI_Top.Show("SETTINGS", TITLE_FRAME_COLOR, OnBack, OnBack, this, true);
	}

	// Use this for initialization
	protected new void Start()
	{
		base.Start();

		// The camera values come from this screen's inspector fields and are pushed into the
		// shared LobbyCameraEffect instance.
		LobbyCameraEffect.instance.fieldOfView = cameraFieldOfView;
		LobbyCameraEffect.instance.basePosition = cameraBasePosition;
		LobbyCameraEffect.instance.baseRotation = cameraBaseRotation;
		LobbyCameraEffect.instance.beginRotationAngle = cameraBeginRotationAngle;

		// With blur off, the shadow sprite takes BLUR_DISABLE_SHADOW_COLOR instead of its own
		// color.
		if (LobbyCameraEffect.instance.allBlur.enabled == false)
		{
			UI_shadow.color = BLUR_DISABLE_SHADOW_COLOR;
		}

		UI_version.text = GameData.instance.version_versionCode;

		// Enum values are used directly as toggle indices; OnBack turns them back with ToEnum.
		UI_graphics.value = (int)GameSetting.instance.graphics;

		UI_camera.value = (int)GameSetting.instance.camera;

		UI_drivingGuide.value = GameSetting.instance.drivingGuide.ToInteger();

		UI_speedUnit.value = (int)GameSetting.instance.speedUnit;

		UI_controller.value = (int)GameSetting.instance.controller;

		// Runs only after UI_controller.value is set, because it reads the toggle states rather
		// than GameSetting.
		ShowControllerType();

		// Example with CONTROLLER_MAX_SENSITIVITY 20: a stored sensitivity of 10 gives (10 - 1) /
		// 19, about 0.474.
		UI_buttonHandleSensitivity.value = ControllerSensitivityToUIScrollBar(GameSetting.instance.buttonHandleSensitivity);
		UI_buttonHandleSensitivity.numberOfSteps = CONTROLLER_MAX_SENSITIVITY;

		UI_buttonAcceleratorSensitivity.value = ControllerSensitivityToUIScrollBar(GameSetting.instance.buttonAcceleratorSensitivity);
		UI_buttonAcceleratorSensitivity.numberOfSteps = CONTROLLER_MAX_SENSITIVITY;

		UI_touchHandleSensitivity.value = ControllerSensitivityToUIScrollBar(GameSetting.instance.touchHandleSensitivity);
		UI_touchHandleSensitivity.numberOfSteps = CONTROLLER_MAX_SENSITIVITY;

		UI_touchAcceleratorSensitivity.value = ControllerSensitivityToUIScrollBar(GameSetting.instance.touchAcceleratorSensitivity);
		UI_touchAcceleratorSensitivity.numberOfSteps = CONTROLLER_MAX_SENSITIVITY;

		// Called directly so that the touch labels and preview arrow widths match the values just
		// loaded.
		UI_OnTouchHandleSensitivityValueChange();
		UI_OnTouchAcceleratorSensitivityValueChange();

		UI_accelerometerSensitivity.value = ControllerSensitivityToUIScrollBar(GameSetting.instance.accelerometerSensitivity);
		UI_accelerometerSensitivity.numberOfSteps = CONTROLLER_MAX_SENSITIVITY;

		UI_OnAccelerometerSensitivityValueChange();

		UI_controllerReverse.value = GameSetting.instance.controllerReverse.ToInteger();

		// Mirrors the preview images for the reverse option loaded above.
		ShowControllerReverse();

		UI_BGM.value = GameSetting.instance.BGM;

		UI_effect.value = GameSetting.instance.effect;

		MonoBehaviourLinker monoBehaviourLinker;
		UIToggle toggle;
		UILabel label;
		// index counts the clones; value records the index of the current language and stays 0
		// when none matches.
		int index = 0;
		// Grid origin for the language toggles: columns are 210 apart and rows 88 apart.
		Vector3 localPosition = new Vector3(-315, -42, 0);
		int value = 0;
		UI_languages.toggles = new UIToggle[GameData.instance.localizeDatas.Length];
		foreach (GameData.LocalizeData localizeData in GameData.instance.localizeDatas)
		{
			if (GameSetting.instance.language == localizeData.language) value = index;

			monoBehaviourLinker = UI_baseLanguage.gameObject.Instantiate<MonoBehaviourLinker>(true);
			toggle = monoBehaviourLinker.monoBehaviours[0] as UIToggle;
			label = monoBehaviourLinker.monoBehaviours[1] as UILabel;
			// The language code becomes the toggle's name, which UI_OnLanguageClick reads back to
			// set the language.
			toggle.name = localizeData.language;
			toggle.transform.parent = UI_baseLanguage.transform.parent;
			toggle.transform.localPosition = localPosition;
			localPosition.x += 210;
			label.text = localizeData.showText;
			UI_languages.toggles[index++] = toggle;

			// Wraps to a new row after every fourth toggle unless it was the last; with six
			// languages x runs -315, -105, 105, 315 at y -42, then -315, -105 at y -130.
			if (index < GameData.instance.localizeDatas.Length && index % 4 == 0)
			{
				localPosition.x = -315;
				localPosition.y += -44 * 2;
			}
		}

		// Only the clones stay in the scene once the template is gone.
		UI_baseLanguage.gameObject.Destroy();

		// Set after the toggles array is filled, so the saved language is selected.
		UI_languages.value = value;

		// With no country set, the flag keeps its current sprite.
		if (!string.IsNullOrEmpty(GameSetting.instance.country))
		{
			UI_flag.spriteName = GameSetting.instance.country;
		}

		UI_credits.text = @"[b]Director[/b]
Alex Park
Jordan Choi

[b]Design[/b]
Sam Jung
Alex Park

[b]Audio[/b]
Chris Han

[b]Programming[/b]
Alex Park

[b]Publisher[/b]
Dana Seo
Robin Lim
Taylor Kang
Morgan Noh
Casey Oh

Copyright ⓒ 2016 Example Studio Inc. All Rights Reserved.
Published by Sample Publishing.";
	}

	public override void OnBack()
	{
		base.OnBack();

		// The old controller and reverse values are kept so the guide rule below can tell whether
		// either changed.
		var controller = GameSetting.instance.controller;
		var controllerReverse = GameSetting.instance.controllerReverse;

		GameSetting.instance.graphics = UI_graphics.ToEnum<GameSetting.Graphics>();

		GameSetting.instance.camera = UI_camera.ToEnum<GameSetting.Camera>();

		// Parse turns the toggle index back into the flag that Start turned into an index with
		// ToInteger.
		GameSetting.instance.drivingGuide = UI_drivingGuide.value.Parse();

		GameSetting.instance.speedUnit = UI_speedUnit.ToEnum<GameSetting.SpeedUnit>();

		GameSetting.instance.controller = UI_controller.ToEnum<GameSetting.Controller>();

		// Inverse of the Start mapping; a bar snapped to step k/19 gives about k + 1 when
		// CONTROLLER_MAX_SENSITIVITY is 20.
		GameSetting.instance.buttonHandleSensitivity = ControllerSensitivityFromUIScrollBar(UI_buttonHandleSensitivity);
		GameSetting.instance.buttonAcceleratorSensitivity = ControllerSensitivityFromUIScrollBar(UI_buttonAcceleratorSensitivity);

		GameSetting.instance.touchHandleSensitivity = ControllerSensitivityFromUIScrollBar(UI_touchHandleSensitivity);
		GameSetting.instance.touchAcceleratorSensitivity = ControllerSensitivityFromUIScrollBar(UI_touchAcceleratorSensitivity);

		GameSetting.instance.accelerometerSensitivity = ControllerSensitivityFromUIScrollBar(UI_accelerometerSensitivity);

		GameSetting.instance.controllerReverse = UI_controllerReverse.value.Parse();

		GameSetting.instance.BGM = UI_BGM.value;
		GameSetting.instance.effect = UI_effect.value;

		// Button control always turns the guide off; any other type turns it on only when the
		// controller or reverse option changed, and otherwise leaves the flag alone.
		if (GameSetting.instance.controller == GameSetting.Controller.Button)
		{
			GameSetting.instance.controllerGuide = false;
		}
		else if (controller != GameSetting.instance.controller || controllerReverse != GameSetting.instance.controllerReverse)
		{
			GameSetting.instance.controllerGuide = true;
		}

		// Called after every field is written, and before Close.
		GameSetting.instance.SaveApply();

		Close();
	}

	// OnClick
	public void UI_OnDisplayClick()
	{
		ShowInside(0);
	}

	public void UI_OnControllerClick()
	{
		ShowInside(1);
	}

	public void UI_OnControllerTypeClick()
	{
		// Updates the visible sensitivity rows when another controller type is clicked, before
		// anything is saved.
		ShowControllerType();
	}

	public void UI_OnControllerReverseClick()
	{
		ShowControllerReverse();
	}

	public void UI_OnButtonHandleSensitivityValueChange()
	{
		// The label shows the stored value, not the 0..1 bar position.
		UI_buttonHandleSensitivityLabel.text = ControllerSensitivityFromUIScrollBar(UI_buttonHandleSensitivity).ToString();
	}

	public void UI_OnButtonAcceleratorSensitivityValueChange()
	{
		UI_buttonAcceleratorSensitivityLabel.text = ControllerSensitivityFromUIScrollBar(UI_buttonAcceleratorSensitivity).ToString();
	}

	public void UI_OnTouchHandleSensitivityValueChange()
	{
		UI_touchHandleSensitivityLabel.text = ControllerSensitivityFromUIScrollBar(UI_touchHandleSensitivity).ToString();

		// Higher sensitivity gives shorter arrows: bar 0 keeps all 79 pixels of width, bar 1
		// scales to 0.4 and gives 31.
		float touchHandleSensitivity = 0.4f + (0.6f * (1f - UI_touchHandleSensitivity.value));
		UI_controllerTouch1_ArrowLeftRight.SetDimensions((int)(79 * touchHandleSensitivity), UI_controllerTouch1_ArrowLeftRight.height);
		UI_controllerTouch2_ArrowLeftRight.SetDimensions((int)(79 * touchHandleSensitivity), UI_controllerTouch2_ArrowLeftRight.height);
	}

	public void UI_OnTouchAcceleratorSensitivityValueChange()
	{
		UI_touchAcceleratorSensitivityLabel.text = ControllerSensitivityFromUIScrollBar(UI_touchAcceleratorSensitivity).ToString();

		// Scales from 1 down to 0.48 of 63 pixels, so bar 1 gives 30; only the first touch preview
		// has an up-down arrow.
		float touchAcceleratorSensitivity = 0.48f + (0.52f * (1f - UI_touchAcceleratorSensitivity.value));
		UI_controllerTouch1_ArrowUpDown.SetDimensions((int)(63 * touchAcceleratorSensitivity), UI_controllerTouch1_ArrowUpDown.height);
	}

	public void UI_OnAccelerometerSensitivityValueChange()
	{
		UI_accelerometerSensitivityLabel.text = ControllerSensitivityFromUIScrollBar(UI_accelerometerSensitivity).ToString();

		// Scales arrow heights from 55 pixels down to 22 as the bar goes from 0 to 1, on both
		// accelerometer previews.
		float accelerometerSensitivity = 0.4f + (0.6f * (1f - UI_accelerometerSensitivity.value));
		UI_controllerAccelerometer1_ArrowUp.SetDimensions(UI_controllerAccelerometer1_ArrowUp.width, (int)(55 * accelerometerSensitivity));
		UI_controllerAccelerometer1_ArrowDown.SetDimensions(UI_controllerAccelerometer1_ArrowDown.width, (int)(55 * accelerometerSensitivity));
		UI_controllerAccelerometer2_ArrowUp.SetDimensions(UI_controllerAccelerometer2_ArrowUp.width, (int)(55 * accelerometerSensitivity));
		UI_controllerAccelerometer2_ArrowDown.SetDimensions(UI_controllerAccelerometer2_ArrowDown.width, (int)(55 * accelerometerSensitivity));
	}

	public void UI_OnAudioClick()
	{
		ShowInside(2);
	}

	public void UI_OnBGMVolumeValueChange()
	{
		// Written live so the volume change applies while the screen is open; OnBack writes it
		// again.
		GameSetting.instance.BGM = UI_BGM.value;
	}

	public void UI_OnEffectVolumeValueChange()
	{
		GameSetting.instance.effect = UI_effect.value;
	}

	public void UI_OnUserClick()
	{
		ShowInside(3);
	}

	public void UI_OnHelpMailClick()
	{
		Application.OpenURL(GameData.instance.helpMailURL);
	}

	public void UI_OnPrivacyPolicyClick()
	{
		Application.OpenURL(GameData.instance.privacyPolicyURL);
	}

	public void UI_OnFacebookClick()
	{
		Application.OpenURL(GameData.instance.facebookURL);
	}

	public void UI_OnLanguageClick(GameObject gameObject)
	{
		// The name is the language code set on the clone in Start.
		GameSetting.instance.language = gameObject.name;

		// Changing the language may change GameSetting.speedUnit, so the toggle is resynced.
		// KPH maps to 0 and any other unit to 1.
		UI_speedUnit.value = GameSetting.instance.speedUnit == GameSetting.SpeedUnit.KPH ? 0 : 1;
	}

	public void UI_OnFlagClick()
	{
		// The callback refreshes the flag from GameSetting.country after a country is chosen.
		UI_SelectCountry.Show(() => UI_flag.spriteName = GameSetting.instance.country);
	}

	public void UI_OnCreditsClick()
	{
		ShowInside(4);
	}

	private void ShowInside(int index)
	{
		// Activates only the panel at index; an index outside the array hides all of them.
		for (int i = 0, imax = UI_insides.Length; i < imax; i++)
		{
			UI_insides[i].SetActive(index == i);
		}
	}

	private void ShowControllerType()
	{
		// Touch1 and Touch2 share the touch rows, and any other selection falls to the
		// accelerometer branch, whose single row lets the reverse row sit higher.
		if (UI_controller.toggles[(int)GameSetting.Controller.Button].value)
		{
			UI_buttonHandleSensitivityRoot.SetActive(true);
			UI_buttonAcceleratorSensitivityRoot.SetActive(true);

			UI_touchHandleSensitivityRoot.SetActive(false);
			UI_touchAcceleratorSensitivityRoot.SetActive(false);

			UI_accelerometerSensitivityRoot.SetActive(false);

			UI_controllerReverseRoot.LocalPositionY(-387.8f);
		}
		else if (UI_controller.toggles[(int)GameSetting.Controller.Touch2].value || UI_controller.toggles[(int)GameSetting.Controller.Touch1].value)
		{
			UI_buttonHandleSensitivityRoot.SetActive(false);
			UI_buttonAcceleratorSensitivityRoot.SetActive(false);

			UI_touchHandleSensitivityRoot.SetActive(true);
			UI_touchAcceleratorSensitivityRoot.SetActive(true);

			UI_accelerometerSensitivityRoot.SetActive(false);

			UI_controllerReverseRoot.LocalPositionY(-387.8f);
		}
		else // UI_controller.toggles[(int)GameSetting.Controller.Accelerometer].value
		{
			UI_buttonHandleSensitivityRoot.SetActive(false);
			UI_buttonAcceleratorSensitivityRoot.SetActive(false);

			UI_touchHandleSensitivityRoot.SetActive(false);
			UI_touchAcceleratorSensitivityRoot.SetActive(false);

			UI_accelerometerSensitivityRoot.SetActive(true);

			UI_controllerReverseRoot.LocalPositionY(-284.8f);
		}
	}

	private void ShowControllerReverse()
	{
		// Toggle index 0 means not reversed; reversing turns each preview 180 degrees on Y and
		// flips the accelerometer tilt from -15 to 15.
		if (UI_controllerReverse.toggles[false.ToInteger()].value)
		{
			UI_controllerButton_Image.LocalEulerAnglesY(0);
			UI_controllerButton_HandleGripIcon.LocalEulerAnglesY(0);
			UI_controllerTouch1_Image.LocalEulerAnglesY(0);
			UI_controllerTouch2_Image.LocalEulerAnglesY(0);
			UI_controllerAccelerometer1_Image.LocalEulerAnglesY(0);
			UI_controllerAccelerometer1_Image.LocalEulerAnglesZ(-15);
			UI_controllerAccelerometer1_HandleGripIcon.LocalEulerAnglesY(0);
		}
		else
		{
			UI_controllerButton_Image.LocalEulerAnglesY(180);
			UI_controllerButton_HandleGripIcon.LocalEulerAnglesY(180);
			UI_controllerTouch1_Image.LocalEulerAnglesY(180);
			UI_controllerTouch2_Image.LocalEulerAnglesY(180);
			UI_controllerAccelerometer1_Image.LocalEulerAnglesY(180);
			UI_controllerAccelerometer1_Image.LocalEulerAnglesZ(15);
			UI_controllerAccelerometer1_HandleGripIcon.LocalEulerAnglesY(180);
		}
	}

	private float ControllerSensitivityToUIScrollBar(float value)
	{
		// Maps 1..max onto 0..1; for example 20 gives 19 / 19 = 1, and values outside the range
		// land outside 0..1.
		return (value -= 1) / (CONTROLLER_MAX_SENSITIVITY - 1);
	}

	private float ControllerSensitivityFromUIScrollBar(UIScrollBar uiScrollBar)
	{
		// Inverse of the mapping above: bar 0.474 gives 0.474 * 19 + 1, about 10.
		return (uiScrollBar.value * (CONTROLLER_MAX_SENSITIVITY - 1)) + 1;
	}
}
