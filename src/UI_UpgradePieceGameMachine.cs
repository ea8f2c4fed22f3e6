/*
 * Runs a slot-machine style animation that reveals how many upgrade parts each of four LED rows
 * grants, then adds them to the saved counts. Show closes any earlier instance and passes the
 * total count; Start draws the per-row results, sets up the buttons and starts the Process
 * coroutine plus an automatic stop after STOP_TIME_OUT. Process plays an intro, spins all rows
 * until _stop is set, slows the rows until each lands on its result, then applies the optional x2
 * bonus and saves. Save clears the total count, so the parts are granted once even though both the
 * result step and OnClose call it.
 */
using UnityEngine;
using System.Collections;

public class UI_UpgradePieceGameMachine : UI_BasicMonitor
{
    /// <summary>
    /// Number of LED rows; Groups_On, Groups_LineOn and Save index exactly four rows, so this has
    /// to stay 4.
    /// </summary>
    public static readonly int GROUP_COUNT = 4;
    /// <summary>
    /// LEDs per row; a row position runs 0..LED_COUNT, where 0 means no LED lit, so each row cycles
    /// through 15 states.
    /// </summary>
    public static readonly int LED_COUNT = 14;
    public static readonly Color LED_OFF_COLOR = ColorTool.IntColor(70, 0, 0);
    public static readonly Color LED_ON_COLOR = ColorTool.red;

    /// <summary>
    /// Seconds after Start before the spin stops by itself through UI_OnStopClick.
    /// </summary>
    public static readonly float STOP_TIME_OUT = 3.0f;

    public static readonly float INTRO_DELAY = 0.0f;
    public static readonly string INTRO_AUDIO_ID = "efx_ui_machine_setup_01";
    public static readonly float INTRO_LED_BLINK_TIME = 0.1f;

    public static readonly float LED_NEXT_TIME = 0.01f;
    public static readonly string LED_NEXT_STEP_AUDIO_ID = "efx_ui_ding_01";
    /// <summary>
    /// Stop phase timing: ElapseTime advances by each delay divided by LED_STOP_TIME, the next
    /// delay is LED_NEXT_TIME plus stopTimeCurve at ElapseTime times LED_STOP_TIME_RATIO, and a row
    /// may land only once the delay reaches LED_STOP_TIME_LIMIT.
    /// </summary>
    public static readonly float LED_STOP_TIME = 1.0f;
    public static readonly float LED_STOP_TIME_RATIO = 0.1f;
    public static readonly float LED_STOP_TIME_LIMIT = 0.1f;

    public static readonly float RESULT_DELAY = 0.5f;
    public static readonly string RESULT_AUDIO_ID = "efx_ui_buy_get_05";
    public static readonly float RESULT_LED_BLINK_TIME = 0.2f;
    
    /// <summary>
    /// Oil needed to choose an x2 row; it is checked on each click and charged once, when the spin
    /// stops.
    /// </summary>
    public static readonly int X2_OIL = 5;

    /// <summary>
    /// One LED row with its number label. The setters repaint LED_COUNT sprites, so LEDs needs at
    /// least that many entries, and they write the label unless labelLock is set.
    /// </summary>
    [System.Serializable]
    public class UI_Group
    {
        public UISprite[] LEDs;
        public UILabel label;
        public TweenColor labelTweenColor;
        public GameObject x2;

        [System.NonSerialized]
        public bool labelLock = false;

        /// <summary>
        /// Loop counter shared by the setters below, each of which resets it first; it is a
        /// separate field from the outer class's _f, so outer loops that call these setters keep
        /// their own count.
        /// </summary>
        static protected int _f = 0;
        /// <summary>
        /// Lights only the LED for that position, e.g. 3 lights the third LED and 0 lights none.
        /// </summary>
        public int on
        {
            set
            {
                _f = 0;
                while(_f < LED_COUNT)
                {
                    LEDs[_f].color = _f + 1 == value ? LED_ON_COLOR : LED_OFF_COLOR;
                    ++_f;
                }

                if(!labelLock) 
                    label.text = value.ToString("N0");
            }
        }
        /// <summary>
        /// Bar display: positions 1..value are lit, e.g. 5 lights the first five LEDs and LED_COUNT
        /// lights all of them.
        /// </summary>
        public int lineOn
        {
            set
            {
                _f = 0;
                while(_f < LED_COUNT)
                {
                    LEDs[_f].color = _f + 1 <= value ? LED_ON_COLOR : LED_OFF_COLOR;
                    ++_f;
                }

                if(!labelLock) 
                    label.text = value.ToString("N0");
            }
        }
        /// <summary>
        /// Inverse bar: only LEDs past the given position stay lit, so 1 leaves all but the first
        /// lit and LED_COUNT turns every LED off.
        /// </summary>
        public int rLineOn
        {
            set
            {
                _f = 0;
                while(_f < LED_COUNT)
                {
                    LEDs[_f].color = _f + 1 <= value ? LED_OFF_COLOR : LED_ON_COLOR;
                    ++_f;
                }

                if(!labelLock) 
                    label.text = value.ToString("N0");
            }
        }
        public void AllOn()
        {
            lineOn = LED_COUNT;
        }
        public void AllOff()
        {
            lineOn = 0;
        }
    }

    /// <summary>
    /// Slowdown shape sampled at ElapseTime; a row can land only once the curve reaches about 0.9,
    /// since 0.01 + 0.9 × 0.1 = 0.1, the landing limit.
    /// </summary>
    public AnimationCurve stopTimeCurve;

    public UI_Group[] UI_groups;
    public Transform UI_x2LED;

    public UIButton UI_stopButton;
    public UIButton UI_tryAgainButton;
    public TweenColor UI_tryAgainButtonTweenColor;
    public UIButton UI_x2Button;
    public UILabel UI_x2Oil;
    public UIButton UI_quitButton;
    public UIButton UI_simpleTryAgainButton;
    public UIButton UI_simpleOKButton;

    public static UI_UpgradePieceGameMachine instance = null;

    /// <summary>
    /// Total passed to Show, which Start uses to draw results; Save also checks it and zeroes it
    /// once the parts are granted.
    /// </summary>
    int _addAllPieceCount = 0;
    /// <summary>
    /// Per-row result drawn in Start; in the result step, the row whose result matches _x2 is
    /// doubled.
    /// </summary>
    int[] _addPieces = new int[GROUP_COUNT];

    /// <summary>
    /// Chosen x2 position, 0 when none; cycled by UI_On2xClick.
    /// </summary>
    int _x2 = 0;
    /// <summary>
    /// Set by the stop button or the timed Invoke; ends the spin loop.
    /// </summary>
    bool _stop = false;
    /// <summary>
    /// Rows whose landing animation has finished; Process waits for this to reach GROUP_COUNT.
    /// </summary>
    int _complete = 0;

    /// <summary>
    /// Only one machine is kept open, so an open one is closed first. The count is assigned after
    /// UI.Show returns, and Start reads it, so Start has to run after this assignment.
    /// </summary>
    static public UI_UpgradePieceGameMachine Show(int addAllPieceCount)
    {
        if(instance != null)
        {
            instance.Close();
            instance = null;
        }

        UI_UpgradePieceGameMachine machineUI = UI.Show<UI_UpgradePieceGameMachine>(null);
        machineUI._addAllPieceCount = addAllPieceCount;
        return machineUI;
    }

    protected void Awake()
    {
        base.Awake();
        instance = this;
    }

    protected void Start()
    {
        base.Start();

        // Fills _addPieces, one entry per row, from the total count.
        GameData.GetRandomUpgradePieces(_addAllPieceCount, _addPieces);

        UI_stopButton.gameObject.SetActive(false);
        UI_tryAgainButton.gameObject.SetActive(false);
        UI_x2Button.gameObject.SetActive(false);
        UI_quitButton.gameObject.SetActive(false);
        // Only the simple try-again and OK buttons are used; they stay disabled until the result
        // step enables them.
        UI_simpleTryAgainButton.gameObject.SetActive(true);
        UI_simpleOKButton.gameObject.SetActive(true);

        Groups_AllOff();
        // Labels are frozen during the intro sweep; Process unlocks them when spinning starts.
        Groups_labelLock = true;
        
        UI_simpleTryAgainButton.isEnabled = false;
        UI_simpleOKButton.isEnabled = false;

        StartCoroutine(Process());
        // Stops the spin automatically if the player never presses stop.
        Invoke("UI_OnStopClick", STOP_TIME_OUT);
    }

    public override void OnBack()
    {
        base.OnBack();

        // Back closes the screen only after the result is shown, because OK is enabled only then.
        if(UI_simpleOKButton.isEnabled)
            Close();
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Grants the parts unless the result step has already done so.
        Save();
    }

    public void UI_OnStopClick()
    {
        _stop = true;
    }

    public void UI_OnTryAgainClick()
    {
        UI_PurchaseUpgradePiece.Show(false);
    }

    /// <summary>
    /// Each click with enough oil moves the x2 marker one position, wrapping from LED_COUNT back to
    /// 0, which hides it; no oil is taken here.
    /// </summary>
    public void UI_On2xClick()
    {
        if(GameData.instance.oil.value < X2_OIL) 
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Oil is low.", ()=> 
            {
                UI.Show<UI_PurchaseOil>(null);
            });
            return;
        }

        if(++_x2 > LED_COUNT)
            _x2 = 0;
    
        if(_x2 <= 0)
            UI_x2LED.gameObject.SetActive(false);
        else
        {
            UI_x2LED.gameObject.SetActive(true);

            // The marker's x is -81 plus 16.1 per position, e.g. position 1 sits at -81 and
            // position 14 at -81 + 13 × 16.1 = 128.3.
            TransformTool.LocalPositionX(UI_x2LED, -81f + (_x2-1) * 16.1f);
        }
    }

    IEnumerator Process()
    {
        // Intro.
            yield return new WaitForSeconds(INTRO_DELAY);

            AudioController.instance.Play(INTRO_AUDIO_ID);

            // Blinks all rows three times.
            for(int index = 0; index <= 2; ++index)
            {
                Groups_AllOn();
                yield return new WaitForSeconds(INTRO_LED_BLINK_TIME);

                Groups_AllOff();
                yield return new WaitForSeconds(INTRO_LED_BLINK_TIME);
            }

            // Fills every bar from empty to full; the next loop then empties it from the left
            // until no LED is lit.
            for(int index = 0; index <= LED_COUNT; ++index)
            {
                Groups_lineOn = index;
                yield return new WaitForSeconds(LED_NEXT_TIME);
            }

            for(int index = 1; index <= LED_COUNT; ++index)
            {
                Groups_rLineOn = index;
                yield return new WaitForSeconds(LED_NEXT_TIME);
            }

        // Prev.
            int[] Indexs = new int[GROUP_COUNT];

            // Random.Range with int bounds excludes the upper bound, so each row starts at a
            // position from 0 to LED_COUNT.
            Indexs[0] = Random.Range(0, LED_COUNT+1);
            Indexs[1] = Random.Range(0, LED_COUNT+1);
            Indexs[2] = Random.Range(0, LED_COUNT+1);
            Indexs[3] = Random.Range(0, LED_COUNT+1);

            Groups_labelLock = false;

            // Every row advances one position per tick and wraps to 0 after LED_COUNT.
            while(!_stop)
            {
                Groups_On(Indexs[0], Indexs[1], Indexs[2], Indexs[3]);

                AudioController.instance.Play(LED_NEXT_STEP_AUDIO_ID);

                if(++Indexs[0] > LED_COUNT) Indexs[0] = 0;
                if(++Indexs[1] > LED_COUNT) Indexs[1] = 0;
                if(++Indexs[2] > LED_COUNT) Indexs[2] = 0;
                if(++Indexs[3] > LED_COUNT) Indexs[3] = 0;

                yield return new WaitForSeconds(LED_NEXT_TIME);
            }

            if(++Indexs[0] > LED_COUNT) Indexs[0] = 0;
            if(++Indexs[1] > LED_COUNT) Indexs[1] = 0;
            if(++Indexs[2] > LED_COUNT) Indexs[2] = 0;
            if(++Indexs[3] > LED_COUNT) Indexs[3] = 0;

        // Stop.
            UI_x2Button.isEnabled = false;
            // The x2 choice is locked in here, and oil is charged only if a position was chosen.
            if(_x2 > 0)
                GameData.instance.oil.value -= X2_OIL;

            float DelayTime = LED_NEXT_TIME;
            float ElapseTime = 0f;
            int LocalComplete = 0;

            // Once every row has landed (LocalComplete), this keeps yielding frames until each
            // LEDCompleteProcess has finished and raised _complete.
            while(_complete != GROUP_COUNT)
            {
                if(LocalComplete != GROUP_COUNT)
                {
                    for(int index = 0; index < GROUP_COUNT; ++index)
                    {
                        // -1 marks a row that has already landed.
                        if(Indexs[index] == -1)
                            continue;

                        UI_groups[index].on = Indexs[index];

                        // A row lands only when the delay has slowed to LED_STOP_TIME_LIMIT and
                        // its position equals its result, so a result outside 0..LED_COUNT can
                        // never land.
                        if(DelayTime >= LED_STOP_TIME_LIMIT && Indexs[index] == _addPieces[index])
                        {
                            Indexs[index] = -1;
                            ++LocalComplete;

                            StartCoroutine(LEDCompleteProcess(UI_groups[index], _addPieces[index]));
                        }
                        else
                        {
                            if(++Indexs[index] > LED_COUNT)
                                Indexs[index] = 0;
                        }
                    }

                    AudioController.instance.Play(LED_NEXT_STEP_AUDIO_ID);

                    yield return new WaitForSeconds(DelayTime);

                    // E.g. a first delay of 0.01 with LED_STOP_TIME 1 adds 0.01 to ElapseTime, and
                    // the next delay is 0.01 plus the curve value at 0.01 times 0.1.
                    ElapseTime += DelayTime / LED_STOP_TIME;
                    DelayTime = LED_NEXT_TIME + stopTimeCurve.Evaluate(ElapseTime) * LED_STOP_TIME_RATIO;
                }
                else
                    yield return null;
            }

        // Result.
            yield return new WaitForSeconds(RESULT_DELAY);

            AudioController.instance.Play(RESULT_AUDIO_ID);
            Groups_labelLock = true;
            UI_simpleTryAgainButton.isEnabled = true;
            UI_simpleOKButton.isEnabled = true;

            // Kept undoubled because a bar cannot show more than LED_COUNT; the labels show the
            // doubled values.
            int[] undoubledPieces = new int[GROUP_COUNT];
            for(int index = 0; index < GROUP_COUNT; ++index)
            {
                undoubledPieces[index] = _addPieces[index];

                // Doubles each row whose result equals the chosen position, e.g. _x2 = 3 with
                // results 3,5,3,0 gives 6,5,6,0; a result of 0 is never doubled.
                if(_addPieces[index] > 0 && _addPieces[index] == _x2)
                {
                    _addPieces[index] *= 2;
                    UI_groups[index].x2.SetActive(true);
                }

                UI_groups[index].label.text = _addPieces[index].ToString("N0");
            }
            // Saved after the doubling so the x2 row's parts are granted as shown.
            Save();

            // Blinks the final bars four times.
            for(int index = 0; index <= 3; ++index)
            {
                Groups_AllOff();
                yield return new WaitForSeconds(RESULT_LED_BLINK_TIME);
                
                Groups_LineOn(undoubledPieces[0], undoubledPieces[1], undoubledPieces[2], undoubledPieces[3]);
                yield return new WaitForSeconds(RESULT_LED_BLINK_TIME);
            }
    }

    /// <summary>
    /// Shows a landed row's final bar after RESULT_DELAY and counts the row as complete; the stop
    /// phase starts one of these per row.
    /// </summary>
    IEnumerator LEDCompleteProcess(UI_Group UI_group, int count)
    {
        yield return new WaitForSeconds(RESULT_DELAY);

        UI_group.lineOn = count;
        ++_complete;
    }

    /// <summary>
    /// Rows map to speed, torque, curve and brake parts in that order. The count is zeroed before
    /// the save callback runs, so later calls, such as the one from OnClose, do nothing.
    /// </summary>
    void Save()
    {
        if(_addAllPieceCount > 0)
        {
            _addAllPieceCount = 0;

            PlayerPrefsTool.Save(()=>
            {
                GameData.instance.upgradeSpeedPiece.value += _addPieces[0];
                GameData.instance.upgradeTorquePiece.value += _addPieces[1];
                GameData.instance.upgradeCurvePiece.value += _addPieces[2];
                GameData.instance.upgradeBrakePiece.value += _addPieces[3];

                return true;
            });
        }
    }

    #region Util
        /// <summary>
        /// The group-wide setters give every row the same value; Groups_On and Groups_LineOn take
        /// one value per row instead.
        /// </summary>
        bool Groups_labelLock
        {
            set
            {
                _f = 0;
                while(_f < GROUP_COUNT)
                {
                    UI_groups[_f].labelLock = value;
                    ++_f;
                }
            }
        }
        /// <summary>
        /// Loop counter for these helpers, distinct from UI_Group's own _f.
        /// </summary>
        static protected int _f = 0;
        int Groups_on
        {
            set
            {
                _f = 0;
                while(_f < GROUP_COUNT)
                {
                    UI_groups[_f].on = value;
                    ++_f;
                }
            }
        }
        void Groups_On(int _0, int _1, int _2, int _3)
        {
            UI_groups[0].on = _0;
            UI_groups[1].on = _1;
            UI_groups[2].on = _2;
            UI_groups[3].on = _3;
        }
        int Groups_lineOn
        {
            set
            {
                _f = 0;
                while(_f < GROUP_COUNT)
                {
                    UI_groups[_f].lineOn = value;
                    ++_f;
                }
            }
        }
        void Groups_LineOn(int _0, int _1, int _2, int _3)
        {
            UI_groups[0].lineOn = _0;
            UI_groups[1].lineOn = _1;
            UI_groups[2].lineOn = _2;
            UI_groups[3].lineOn = _3;
        }
        int Groups_rLineOn
        {
            set
            {
                _f = 0;
                while(_f < GROUP_COUNT)
                {
                    UI_groups[_f].rLineOn = value;
                    ++_f;
                }
            }
        }
        void Groups_AllOn()
        {
            _f = 0;
            while(_f < GROUP_COUNT)
            {
                UI_groups[_f].AllOn();
                ++_f;
            }
        }
        void Groups_AllOff()
        {
            _f = 0;
            while(_f < GROUP_COUNT)
            {
                UI_groups[_f].AllOff();
                ++_f;
            }
        }
    #endregion
}
