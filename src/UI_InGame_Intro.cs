/*
 * Plays the race intro: it keeps or removes the automatic-driving toggle, picks one of two
 * directions at random, places the map-name model and a copied camera path at the player's bike,
 * then fades a curtain in. After a fixed view time it waits a further bounded time unless the
 * player skips, fades the curtain again, cleans up the intro objects, shows the main in-game UI
 * and closes itself.
 */
using System.Collections;
using UnityEngine;

public class UI_InGame_Intro : UI {
    public float CURTAIN_TIME1 = 0.15f;
    public CameraPathBezierAnimator[] resource_cameraPaths;
    public float DEFAULT_VIEW_TIME = 1f;
    public float SKIP_VIEW_TIME = 4f;
    public float CURTAIN_TIME2 = 0.2f;
    public TransformPRS direct1MapName;
    public TransformPRS direct2MapName;
    public UIToggle UI_automaticDriving;
    /// <summary>
    /// Set by UI_OnShadowClick; it is only read during the view wait, so a click made earlier still
    /// shortens that wait.
    /// </summary>
    bool _skip;

    protected void Start() {
        base.Start();

        StartCoroutine(Process());
    }

    /// <summary>
    /// The automatic-driving toggle survives only in practice races, or campaign races whose real race
    /// data has at least one star; otherwise it is destroyed so the player cannot change the
    /// setting.
    /// </summary>
    IEnumerator Process() {
        if (GamePlaying.instance.raceType == GameData.RaceType.Practice || GamePlaying.instance.raceType == GameData.RaceType.Campaign && GamePlaying.instance.realRaceData != null && GamePlaying.instance.realRaceData.star >= 1) {
            UI_automaticDriving.value = GameSetting.instance.automaticDriving;
        } else {
            GameObjectTool.Destroy(UI_automaticDriving.gameObject);
        }

        // The integer overload excludes the upper bound, so this is 0 or 1, and it indexes
        // resource_cameraPaths, which needs at least two entries.
        int DirectIndex = Random.Range(0, 2);
        CameraPathBezierAnimator CameraPath = null;
        Transform MapNameModel = InGameManager.instance.mapNameModel;
        Vector3 DirectPosition = InGameManager.instance.userLink.motorbike.model.root.localPosition;
        Quaternion DirectRotation = InGameManager.instance.userLink.motorbike.model.root.localRotation;

        if (MapNameModel != null) {
            MapNameModel.gameObject.SetActive(true);
            switch (DirectIndex) {
                case 0:
                    MapNameModel.localPosition = DirectPosition;
                    MapNameModel.localRotation = DirectRotation;
                    MapNameModel.localScale = direct1MapName.scale;
                    // Rotate and Translate work in the model's own space by default, so the offset
                    // is applied along the already rotated axes.
                    MapNameModel.Rotate(direct1MapName.rotation);
                    MapNameModel.Translate(direct1MapName.position);
                    break;
                case 1:
                    MapNameModel.localPosition = DirectPosition;
                    MapNameModel.localRotation = DirectRotation;
                    MapNameModel.localScale = direct2MapName.scale;
                    MapNameModel.Rotate(direct2MapName.rotation);
                    MapNameModel.Translate(direct2MapName.position);
                    break;
            }
        }
        CameraPath = resource_cameraPaths[DirectIndex];
        CameraPath.animationTarget = InGameCameraEffect.instance.camera.transform;
        // The target is set on the resource before the copy is made; the copy is then placed at
        // the bike's pose and played.
        CameraPath = GameObjectTool.Instantiate<CameraPathBezierAnimator>(CameraPath.gameObject, false);
        CameraPath.transform.localPosition = DirectPosition;
        CameraPath.transform.localRotation = DirectRotation;
        CameraPath.Play();

        UI_Curtain ui_Curtain = UI_Curtain.Show_1(null);
        bool CurtainComplete = false;
        ui_Curtain.stackIndex = 0;
        // The fade runs as a nested coroutine, and the following loop also waits for the complete
        // callback before the view timer starts.
        yield return StartCoroutine(ui_Curtain.Fade_10_Process(CURTAIN_TIME1, 0f, (ui_Curtain1, value, complete) => {
            if (complete) {
                CurtainComplete = true;
            }
        }));
        while (!CurtainComplete) yield return null;

        yield return new WaitForSeconds(DEFAULT_VIEW_TIME);
        // After DEFAULT_VIEW_TIME, waits up to SKIP_VIEW_TIME more, ending early on a shadow click
        // or the Escape button.
        TimeCount ViewTimeCount = new TimeCount(SKIP_VIEW_TIME, false);
        while (!ViewTimeCount.Update(CTime.instance.deltaTime) && !_skip && !Input.GetButtonDown("Escape")) yield return null;

        // The first callback removes the map name and camera path and shows the main UI; the
        // second closes the curtain and then this intro.
        yield return StartCoroutine(ui_Curtain.Fade_010_Process(CURTAIN_TIME2, 0f, (ui_Curtain1, value, complete) => {
            if (complete) {
                if (MapNameModel != null) GameObjectTool.Destroy(MapNameModel.gameObject);
                CameraPath.Stop();
                GameObjectTool.Destroy(CameraPath.gameObject);
                UI.Show<UI_InGame_Main>(null);
            }
        }, CURTAIN_TIME2, 0f, (ui_Curtain1, value, complete) => {
            if (complete) {
                ui_Curtain1.Close();
                Close();
            }
        }));
    }

    public void UI_OnShadowClick() {
        _skip = true;
    }

    public void UI_OnAutomaticDrivingClick() {
        GameSetting.instance.automaticDriving = UI_automaticDriving.value;
    }
}
