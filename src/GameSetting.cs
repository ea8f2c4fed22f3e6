/*
 * Holds the player's options in a GameSetting asset obtained through LoadAsset(ASSET_PATH) and
 * exposed as GameSetting.instance, and persists them through PlayerPrefsTool under the
 * "[GameSetting] " category. Initialize restores defaults. Load runs Initialize and then reads
 * each key with that default as fallback, and Save writes the keys back only after a Load. Apply
 * turns the graphics choice into a quality level, a resolution derived from the device's native
 * size and a LOD start level. BGM, effect and language push their values into AudioController,
 * GameData and Localization whenever assigned, including during Initialize and Load.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameSetting : EasyScriptableObject<GameSetting>
{
    public static readonly string ASSET_PATH = "Prefab/Manager/GameSetting";
    public static GameSetting instance = LoadAsset(ASSET_PATH);

    /// <summary>
    /// Assigned to PlayerPrefsTool.category before each batch read or write.
    /// </summary>
    public static readonly string PLAYER_PREFS_CATEGORY = "[GameSetting] ";

    [Tooltip ("설치 실행")]
    public bool installRun = true;
    [Tooltip ("튜토리얼")]
    public int tutorial;
    /// <summary>
    /// Returns true the first time a flag is asked for and marks it. With tutorial 0,
    /// IsTutorial(Race) sets it to 2 and returns true, and a second call returns false. The mark
    /// persists only once Save runs.
    /// </summary>
    public bool IsTutorial (Tutorial tutorial)
    {
        if ((this.tutorial & (int) tutorial) == 0)
        {
            this.tutorial |= (int) tutorial;
            return true;
        }
        return false;
    }

    [Tooltip ("종합 정보 보기")]
    public bool showTotalInformation = true;
    [Tooltip ("종합 정보 보기 탭")]
    public int showTotalInformationTab;

    [Tooltip ("그래픽 설정")]
    public Graphics graphics = Graphics.High;
    [Tooltip ("카메라 설정")]
    public Camera camera = Camera.Meidum;

    [Tooltip ("운전 안내")]
    public bool drivingGuide = true;
    [Tooltip ("속도 단위")]
    public SpeedUnit speedUnit = SpeedUnit.KPH;
    [Tooltip ("조정장치 방법")]
    public Controller controller = Controller.Touch2;
    [Tooltip ("조정장치 반대로")]
    public bool controllerReverse;
    [Tooltip ("조정장치 가이드")]
    public bool controllerGuide = true;
    [Tooltip ("버튼 핸들 민감도")]
    public float buttonHandleSensitivity = 6;
    [Tooltip ("버튼 엑셀레이터 민감도")]
    public float buttonAcceleratorSensitivity = 6;
    [Tooltip ("터치 핸들 민감도")]
    public float touchHandleSensitivity = 6;
    [Tooltip ("터치 엑셀레이터 민감도")]
    public float touchAcceleratorSensitivity = 6;
    [Tooltip ("가속도 민감도")]
    public float accelerometerSensitivity = 2;
    /// <summary>
    /// Touch sensitivities are used in game with 2 added, so the default 6 becomes 8.
    /// </summary>
    public float inGameTouchHandleSensitivity
    {
        get { return touchHandleSensitivity + 2; }
    }
    public float inGameTouchAcceleratorSensitivity
    {
        get { return touchAcceleratorSensitivity + 2; }
    }
    /// <summary>
    /// Linear mapping: 2 gives 1 + 1 × 0.167 = 1.167, and 1 gives exactly 1.
    /// </summary>
    public float inGameAccelerometerSensitivity
    {
        get { return 1 + ((accelerometerSensitivity - 1) * 0.167f); }
    }

    /// <summary>
    /// Changed through BGM so that each change also sets the BGM category volume in
    /// AudioController.
    /// </summary>
    [Tooltip ("BGM 크기")]
    public float _BGM = 1;
    [Tooltip ("효과 크기")]
    public float _effect = 1;
    /// <summary>
    /// The setter needs AudioController.instance to exist, and Initialize and Load both go through
    /// it.
    /// </summary>
    public float BGM
    {
        get { return _BGM; }
        set
        {
            _BGM = value;
            AudioController.instance.categorys[(int) AudioController.Category.BGM].volume = _BGM;
        }
    }
    public float effect
    {
        get { return _effect; }
        set
        {
            _effect = value;
            AudioController.instance.categorys[(int) AudioController.Category.효과].volume = _effect;
        }
    }

    [Tooltip ("언어")]
    public string _language = "English";
    public string language
    {
        get { return _language; }
        // Reloads localization and in-app purchase data for the new language, then overwrites
        // speedUnit with GameData's unit and updates the Localization font and language.
        set
        {
            GameData.instance.SetLocalize (_language = value);
            GameData.instance.SetInappPurchase (_language);
            speedUnit = GameData.instance.speedUnit;
            Localization.font = GameData.instance.defaultFont;
            Localization.language = _language;
        }
    }

    [Tooltip ("국가")]
    public string country = string.Empty;

    [Tooltip ("게임 서비스 메뉴")]
    public bool gameServiceMenu = false;
    [Tooltip ("별점 리뷰 메시지")]
    public bool starPointReviewMessage = false;

    /// <summary>
    /// Two counters; Load and Save use only indices 0 and 1.
    /// </summary>
    [Tooltip ("세계 기록 공개 프로필 설정 메시지들")]
    public int[] setWorldRecordPublicProfileMessages = new int[2];

    [Tooltip ("자동 주행")]
    public bool automaticDriving = true;

    [Tooltip ("관리자 메뉴")]
    public bool administratorMenu = false;
    [Tooltip ("관리자 사용자 AI")]
    public bool administratorUserAI = false;
    [Tooltip ("관리자 보상 메시지")]
    public bool adminRewardMessage = false;
    /// <summary>
    /// Per-model stat offsets. Only companyModelName and the four floats are saved, not the
    /// motorbike reference.
    /// </summary>
    [Tooltip ("관리자 모토바이크들")]
    public List<AdminMotorbike> adminMotorbikes = new List<AdminMotorbike>();
    public bool bugFix_160502_ModifyDataByGuestUserNameToDataByGuestID = false;
    public bool bugFix_160502_ModifyDataByUserNameToDataByID = false;
    public bool purchaseMotorbikeAdvertise = false;
    public bool downloadMillionBonus300Oil = true;

    /// <summary>
    /// Restores every field to its default and clears _load, so Save does nothing until the next
    /// Load. Because language is assigned after speedUnit, speedUnit ends up as GameData's unit for
    /// the system language, not KPH.
    /// </summary>
    public void Initialize ()
    {
        _load = false;
        GameRealtimeManager.instance.Alive ();
        installRun = true;
        tutorial = 0;
        showTotalInformation = true;
        showTotalInformationTab = 0;
        graphics = Graphics.High;
        camera = Camera.Meidum;
        drivingGuide = true;
        speedUnit = SpeedUnit.KPH;
        controller = Controller.Touch2;
        controllerGuide = true;
        buttonHandleSensitivity = 6;
        buttonAcceleratorSensitivity = 6;
        touchHandleSensitivity = 6;
        touchAcceleratorSensitivity = 6;
        accelerometerSensitivity = 2;
        controllerReverse = false;
        // Assigned through the properties, so audio volumes and localization change immediately.
        BGM = 1;
        effect = 1;
        language = GameData.instance.systemLanguage;
        country = string.Empty;
        gameServiceMenu = false;
        starPointReviewMessage = false;
        setWorldRecordPublicProfileMessages[0] = 0;
        setWorldRecordPublicProfileMessages[1] = 0;
        automaticDriving = true;
        administratorMenu = false;
        administratorUserAI = false;
        adminRewardMessage = false;
        adminMotorbikes.Clear ();
        bugFix_160502_ModifyDataByGuestUserNameToDataByGuestID = false;
        bugFix_160502_ModifyDataByUserNameToDataByID = false;
        purchaseMotorbikeAdvertise = false;
        downloadMillionBonus300Oil = true;
    }
    /// <summary>
    /// Set only by Load and cleared by Initialize; it keeps Save from writing before the stored
    /// settings have been read.
    /// </summary>
    [NonSerialized]
    bool _load;

    /// <summary>
    /// Starts from Initialize's defaults, so each missing key keeps its default. encryptionLock is
    /// raised for the batch and lowered at the end.
    /// </summary>
    public void Load ()
    {
        Initialize ();
        _load = true;
        PlayerPrefsTool.category = PLAYER_PREFS_CATEGORY;
        PlayerPrefsTool.encryptionLock++;
        installRun = PlayerPrefsTool.GetBool ("installRun", installRun);
        tutorial = PlayerPrefsTool.GetInt ("tutorial", tutorial);
        showTotalInformation = PlayerPrefsTool.GetBool ("showTotalInformation", showTotalInformation);
        showTotalInformationTab = PlayerPrefsTool.GetInt ("showTotalInformationTab", showTotalInformationTab);
        graphics = (Graphics) PlayerPrefsTool.GetInt ("graphics", (int) graphics);
        camera = (Camera) PlayerPrefsTool.GetInt ("camera", (int) camera);
        drivingGuide = PlayerPrefsTool.GetBool ("drivingGuide", drivingGuide);
        controller = (Controller) PlayerPrefsTool.GetInt ("controller", (int) controller);
        controllerGuide = PlayerPrefsTool.GetBool ("controllerGuide", controllerGuide);
        buttonHandleSensitivity = PlayerPrefsTool.GetFloat ("buttonHandleSensitivity", buttonHandleSensitivity);
        buttonAcceleratorSensitivity = PlayerPrefsTool.GetFloat ("buttonAcceleratorSensitivity", buttonAcceleratorSensitivity);
        touchHandleSensitivity = PlayerPrefsTool.GetFloat ("touchHandleSensitivity", touchHandleSensitivity);
        touchAcceleratorSensitivity = PlayerPrefsTool.GetFloat ("touchAcceleratorSensitivity", touchAcceleratorSensitivity);
        accelerometerSensitivity = PlayerPrefsTool.GetFloat ("accelerometerSensitivity", accelerometerSensitivity);
        controllerReverse = PlayerPrefsTool.GetBool ("controllerReverse", controllerReverse);
        BGM = PlayerPrefsTool.GetFloat ("BGM", BGM);
        effect = PlayerPrefsTool.GetFloat ("effect", effect);
        // language is read before speedUnit because its setter overwrites speedUnit; the stored
        // unit then takes over.
        language = PlayerPrefsTool.GetString ("language", language);
        speedUnit = (SpeedUnit) PlayerPrefsTool.GetInt ("speedUnit", (int) speedUnit);
        country = PlayerPrefsTool.GetString ("country", country);
        gameServiceMenu = PlayerPrefsTool.GetBool ("gameServiceMenu", gameServiceMenu);
        starPointReviewMessage = PlayerPrefsTool.GetBool ("starPointReviewMessage", starPointReviewMessage);
        setWorldRecordPublicProfileMessages[0] = PlayerPrefsTool.GetInt ("setWorldRecordPublicProfileMessages[0]", setWorldRecordPublicProfileMessages[0]);
        setWorldRecordPublicProfileMessages[1] = PlayerPrefsTool.GetInt ("setWorldRecordPublicProfileMessages[1]", setWorldRecordPublicProfileMessages[1]);
        automaticDriving = PlayerPrefsTool.GetBool ("automaticDriving", automaticDriving);
        administratorMenu = PlayerPrefsTool.GetBool ("administratorMenu", administratorMenu);
        administratorUserAI = PlayerPrefsTool.GetBool ("administratorUserAI", administratorUserAI);
        adminRewardMessage = PlayerPrefsTool.GetBool ("adminRewardMessage", adminRewardMessage);
        // The delegate builds one AdminMotorbike from the companyModelName, speed, torque, curve
        // and brake keys, with null for a missing name and 0 for missing floats.
        PlayerPrefsTool.GetList<AdminMotorbike> ("adminMotorbikes", adminMotorbikes, delegate()
        {
            return
            new AdminMotorbike ()
            {
                companyModelName = PlayerPrefsTool.GetString ("companyModelName", null),
                speed = PlayerPrefsTool.GetFloat ("speed", 0f),
                torque = PlayerPrefsTool.GetFloat ("torque", 0f),
                curve = PlayerPrefsTool.GetFloat ("curve", 0f),
                brake = PlayerPrefsTool.GetFloat ("brake", 0f)
            }; });
        bugFix_160502_ModifyDataByGuestUserNameToDataByGuestID = PlayerPrefsTool.GetBool ("bugFix_160502_ModifyDataByGuestUserNameToDataByGuestID", bugFix_160502_ModifyDataByGuestUserNameToDataByGuestID);
        bugFix_160502_ModifyDataByUserNameToDataByID = PlayerPrefsTool.GetBool ("bugFix_160502_ModifyDataByUserNameToDataByID", bugFix_160502_ModifyDataByUserNameToDataByID);
        purchaseMotorbikeAdvertise = PlayerPrefsTool.GetBool ("purchaseMotorbikeAdvertise", purchaseMotorbikeAdvertise);
        downloadMillionBonus300Oil = PlayerPrefsTool.GetBool ("downloadMillionBonus300Oil", downloadMillionBonus300Oil);
        PlayerPrefsTool.encryptionLock--;
    }

    /// <summary>
    /// Loads, then applies the loaded graphics choice.
    /// </summary>
    public void LoadApply ()
    {
        Load ();
        Apply ();
    }

    public void Save ()
    {
        // Without a prior Load nothing is written.
        if (!_load)
        {
            return;
        }
        PlayerPrefsTool.category = PLAYER_PREFS_CATEGORY;
        PlayerPrefsTool.encryptionLock++;
        PlayerPrefsTool.Set ("installRun", installRun);
        PlayerPrefsTool.Set ("tutorial", tutorial);
        PlayerPrefsTool.Set ("showTotalInformation", showTotalInformation);
        PlayerPrefsTool.Set ("showTotalInformationTab", showTotalInformationTab);
        PlayerPrefsTool.Set ("graphics", (int) graphics);
        PlayerPrefsTool.Set ("camera", (int) camera);
        PlayerPrefsTool.Set ("drivingGuide", drivingGuide);
        PlayerPrefsTool.Set ("speedUnit", (int) speedUnit);
        PlayerPrefsTool.Set ("controller", (int) controller);
        PlayerPrefsTool.Set ("controllerGuide", controllerGuide);
        PlayerPrefsTool.Set ("buttonHandleSensitivity", buttonHandleSensitivity);
        PlayerPrefsTool.Set ("buttonAcceleratorSensitivity", buttonAcceleratorSensitivity);
        PlayerPrefsTool.Set ("touchHandleSensitivity", touchHandleSensitivity);
        PlayerPrefsTool.Set ("touchAcceleratorSensitivity", touchAcceleratorSensitivity);
        PlayerPrefsTool.Set ("accelerometerSensitivity", accelerometerSensitivity);
        PlayerPrefsTool.Set ("controllerReverse", controllerReverse);
        PlayerPrefsTool.Set ("BGM", BGM);
        PlayerPrefsTool.Set ("effect", effect);
        PlayerPrefsTool.Set ("language", language);
        PlayerPrefsTool.Set ("country", country);
        PlayerPrefsTool.Set ("gameServiceMenu", gameServiceMenu);
        PlayerPrefsTool.Set ("starPointReviewMessage", starPointReviewMessage);
        PlayerPrefsTool.Set ("setWorldRecordPublicProfileMessages[0]", setWorldRecordPublicProfileMessages[0]);
        PlayerPrefsTool.Set ("setWorldRecordPublicProfileMessages[1]", setWorldRecordPublicProfileMessages[1]);
        PlayerPrefsTool.Set ("automaticDriving", automaticDriving);
        PlayerPrefsTool.Set ("administratorMenu", administratorMenu);
        PlayerPrefsTool.Set ("administratorUserAI", administratorUserAI);
        PlayerPrefsTool.Set ("adminRewardMessage", adminRewardMessage);
        // Writes the same five keys that Load's delegate reads.
        PlayerPrefsTool.SetList<AdminMotorbike> ("adminMotorbikes", adminMotorbikes, delegate( AdminMotorbike adminMotorbike )
        {
            PlayerPrefsTool.Set ("companyModelName", adminMotorbike.companyModelName);
            PlayerPrefsTool.Set ("speed", adminMotorbike.speed);
            PlayerPrefsTool.Set ("torque", adminMotorbike.torque);
            PlayerPrefsTool.Set ("curve", adminMotorbike.curve);
            PlayerPrefsTool.Set ("brake", adminMotorbike.brake); });
        PlayerPrefsTool.Set ("bugFix_160502_ModifyDataByGuestUserNameToDataByGuestID", bugFix_160502_ModifyDataByGuestUserNameToDataByGuestID);
        PlayerPrefsTool.Set ("bugFix_160502_ModifyDataByUserNameToDataByID", bugFix_160502_ModifyDataByUserNameToDataByID);
        PlayerPrefsTool.Set ("purchaseMotorbikeAdvertise", purchaseMotorbikeAdvertise);
        PlayerPrefsTool.Set ("downloadMillionBonus300Oil", downloadMillionBonus300Oil);
        PlayerPrefsTool.Save ();
        PlayerPrefsTool.encryptionLock--;
    }

    public void SaveApply ()
    {
        Save ();
        Apply ();
    }

    /// <summary>
    /// VeryLow and Low use their own quality levels at 1280×720 with DistanceLOD.beginLevel 1.
    /// Medium uses Normal at 1280×720 with level 0. High, or any value outside the enum, uses
    /// Normal at 1920×1080 with level 0.
    /// </summary>
    public void Apply ()
    {
        int width;
        int height;

        switch (graphics)
        {
        case Graphics.VeryLow:

            QualitySettings.SetQualityLevel ((int) QualitySetting.VeryLow);
            width = 1280;
            height = 720;
            DistanceLOD.beginLevel = 1;
            break;

        case Graphics.Low:

            QualitySettings.SetQualityLevel ((int) QualitySetting.Low);
            width = 1280;
            height = 720;
            DistanceLOD.beginLevel = 1;
            break;

        case Graphics.Medium:

            QualitySettings.SetQualityLevel ((int) QualitySetting.Normal);
            width = 1280;
            height = 720;
            DistanceLOD.beginLevel = 0;
            break;

        case Graphics.High:
        default:

            QualitySettings.SetQualityLevel ((int) QualitySetting.Normal);
            width = 1920;
            height = 1080;
            DistanceLOD.beginLevel = 0;
            break;
        }
        // The target only caps the size: ChangeResolution keeps the native aspect ratio and never
        // scales up.
        ChangeResolution (width, height);

        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 0;
        // 프레임 비율 제한 설정
        CTime.instance.frameRateLimit = 15;
    }

    /// <summary>
    /// Native screen size, captured by the first ChangeResolution before any SetResolution changes
    /// Screen.width and Screen.height; -1 means not captured yet.
    /// </summary>
    [NonSerialized]
    int _deviceResolutionWidth = -1;
    [NonSerialized]
    int _deviceResolutionHeight = -1;

    /// <summary>
    /// Scales only when both native sides exceed the target. The side with the smaller excess is
    /// set exactly to the target, and the other shrinks by the same ratio. For native 2960×1440 and
    /// target 1280×720, wDif 1680 &gt; hDif 720, so width = 2960 - 2960×720/1440 = 1480 and height
    /// = 720. A native 1280×720 screen with target 1920×1080 stays at 1280×720.
    /// </summary>
    void ChangeResolution (int changeWidth, int changeHeight)
    {
        if (_deviceResolutionWidth == -1)
        {
            _deviceResolutionWidth = Screen.width;
            _deviceResolutionHeight = Screen.height;
        }

        int width = _deviceResolutionWidth;
        int height = _deviceResolutionHeight;

        if (width > changeWidth && height > changeHeight)
        {
            int wDif = width - changeWidth;
            int hDif = height - changeHeight;

            if (wDif <= hDif)
            {
                height = (int) (height - ((float) height * wDif / width));
                width = changeWidth;
            }
            else
            {
                width = (int) (width - ((float) width * hDif / height));
                height = changeHeight;
            }
        }

        Screen.SetResolution (width, height, true);
        // ScreenTool gets the same size that was requested.
        ScreenTool.Refresh (width, height);
    }

    /// <summary>
    /// Linear search returning the first entry with that name, or null.
    /// </summary>
    public AdminMotorbike FindAdminMotorbike (string companyModelName)
    {
        foreach (AdminMotorbike adminMotorbike in adminMotorbikes)
        {
            if (adminMotorbike.companyModelName == companyModelName)
            {
                return adminMotorbike;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds the first matching entry's offsets to the motorbike, with curve multiplied by
    /// UI_Shop.SHOW_CURVE_DIV. Since the offsets are added rather than assigned, applying twice to
    /// one motorbike doubles them. With no match the motorbike is left unchanged.
    /// </summary>
    public void AddAdminMotorbike (MotorbikeController motorbike)
    {
        foreach (AdminMotorbike adminMotorbike in adminMotorbikes)
        {
            if (adminMotorbike.companyModelName == motorbike.data.companyModelName)
            {
                motorbike.speed.topOffset1 += adminMotorbike.speed;
                motorbike.torqueOffset1 += adminMotorbike.torque;
                motorbike.curveResistanceOffset1 += adminMotorbike.curve * UI_Shop.SHOW_CURVE_DIV;
                motorbike.brakeTorqueOffset1 += adminMotorbike.brake;
                break;
            }
        }
    }

    [Serializable]
    public class AdminMotorbike
    {
        public string companyModelName;
        public MotorbikeController motorbike;
        public float speed;
        public float torque;
        public float curve;
        public float brake;
    }

    /// <summary>
    /// Bit values for the tutorial mask; a new entry needs the next unused power of two.
    /// </summary>
    public enum Tutorial
    {
        Lobby = 1 << 0,
        Race = 1 << 1
    }

    /// <summary>
    /// Saved as its int value, so reordering entries changes what stored settings mean.
    /// </summary>
    public enum Graphics
    {
        VeryLow,
        Low,
        Medium,
        High
    }

    /// <summary>
    /// Passed as the index to QualitySettings.SetQualityLevel, so the order must match the
    /// project's quality levels.
    /// </summary>
    public enum QualitySetting
    {
        VeryLow,
        Low,
        Normal
    }

    /// <summary>
    /// Saved as int, like Graphics.
    /// </summary>
    public enum Camera
    {
        CloseUp,
        Meidum,
        Wide
    }

    /// <summary>
    /// Saved as int, like Graphics.
    /// </summary>
    public enum Controller
    {
        Button,
        Touch1,
        Touch2,
        Accelerometer1,
        Accelerometer2
    }

    /// <summary>
    /// Saved as int, like Graphics.
    /// </summary>
    public enum SpeedUnit
    {
        KPH,
        MPH
    }
}
