/// <summary>
/// Detects edits to game data tables and flags a wrong app signature or installed patching
/// packages. Each SumData folds one table's price and reward fields into a checksum. Initialize
/// records every checksum once as begin, and warning later reports whether the live table now sums
/// differently. validAPK, dectectHackTool and basicWaring check the app itself, and
/// ShowWarningPopup informs the player and quits when the popup is closed.
/// </summary>
public class SecurityManager {
    public static SumData motorbikeSumData                      = new MotorbikeSumData();
    public static SumData riderSumData                          = new RiderSumData();
    public static SumData suitSumData                           = new SuitSumData();
    public static SumData helmetSumData                         = new HelmetSumData();

    public static SumData coinSumData                           = new CoinSumData();
    public static SumData oilSumData                            = new OilSumData();

    public static SumData playHelmetSumData                     = new PlayHelmetSumData();

    public static SumData engineOilSumData                      = new EngineOilSumData();
    public static SumData tireSumData                           = new TireSumData();

    public static SumData upgradePieceSumData                   = new UpgradePieceSumData();

    public static SumData eventSumData                          = new EventSumData();

    private static bool _initialize                             = false;

    public class SumData {
        /// <summary>
        /// Checksum captured by Initialize; now is compared against this value.
        /// </summary>
        public long begin;

        protected static readonly long SECRET_KEY1              = 135792468;
        protected static readonly long SECRET_KEY2              = 2;

        /// <summary>
        /// The base checksum is always 0, so a plain SumData reports no warning while begin is
        /// still 0.
        /// </summary>
        public virtual long now {
            get {
                return 0;
            }
        }

        /// <summary>
        /// Recomputes now on every read, walking the whole table each time.
        /// </summary>
        public bool warning {
            get {
                return this.begin != this.now;
            }
        }

        /// <summary>
        /// Should run after the tables are loaded, because the snapshot taken here is what every
        /// later read is compared with.
        /// </summary>
        public void Initialize() {
            this.begin  = this.now;
        }
    }

    /// <summary>
    /// Sums cash, coin and oil over every motorbike entry, adds SECRET_KEY1 and multiplies by
    /// SECRET_KEY2; a total of 100 gives (100 + 135792468) * 2 = 271585136.
    /// </summary>
    public class MotorbikeSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(MotorbikeData item in GameData.instance.motorbikeDatas) {
                    result      += (long)item.cash;
                    result      += item.coin;
                    result      += item.oil;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// Same cash, coin and oil checksum, taken over the rider entries.
    /// </summary>
    public class RiderSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(GameObjectData item in GameData.instance.riderDatas) {
                    result      += (long)item.cash;
                    result      += item.coin;
                    result      += item.oil;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// Same cash, coin and oil checksum, taken over the suit entries.
    /// </summary>
    public class SuitSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(GameObjectData item in GameData.instance.suitDatas) {
                    result      += (long)item.cash;
                    result      += item.coin;
                    result      += item.oil;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// Same cash, coin and oil checksum, taken over the helmet entries.
    /// </summary>
    public class HelmetSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(GameObjectData item in GameData.instance.helmetDatas) {
                    result      += (long)item.cash;
                    result      += item.coin;
                    result      += item.oil;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// Sums the oil price and takeCoin amount of each coin entry.
    /// </summary>
    public class CoinSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(GameData.CoinData item in GameData.instance.coinDatas) {
                    result      += item.oil;
                    result      += item.takeCoin;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// Sums only the takeOil amount of each oil entry.
    /// </summary>
    public class OilSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(GameData.OilData item in GameData.instance.oilDatas) {
                    result      += item.takeOil;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// Sums the oil price and takeHelmet amount of each entry.
    /// </summary>
    public class PlayHelmetSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(GameData.PlayHelmetData item in GameData.instance.playHelmetDatas) {
                    result      += item.oil;
                    result      += item.takeHelmet;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// Cash, coin and oil checksum over the engine oil performance entries.
    /// </summary>
    public class EngineOilSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(PerformanceData item in GameData.instance.engineOilDatas) {
                    result      += (long)item.cash;
                    result      += item.coin;
                    result      += item.oil;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// Cash, coin and oil checksum over the tire performance entries.
    /// </summary>
    public class TireSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(PerformanceData item in GameData.instance.tireDatas) {
                    result      += (long)item.cash;
                    result      += item.coin;
                    result      += item.oil;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// Includes both bounds of each upgradePiece range plus its coin and oil.
    /// </summary>
    public class UpgradePieceSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(GameData.UpgradePieceData item in GameData.instance.upgradePieceDatas) {
                    result      += item.upgradePiece.min;
                    result      += item.upgradePiece.max;
                    result      += item.coin;
                    result      += item.oil;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// Sums the rewardCoin and rewardOil of every event entry.
    /// </summary>
    public class EventSumData : SumData {
        public override long now {
            get {
                long result     = 0;
                foreach(GameData.EventData item in GameData.instance.eventDatas) {
                    result      += item.rewardCoin;
                    result      += item.rewardOil;
                }

                return (result + SECRET_KEY1) * SECRET_KEY2;
            }
        }
    }

    /// <summary>
    /// True only when the Android signing signature equals the stored constant.
    /// </summary>
    public static bool validAPK {
        get {
            return AndroidTool.signature == "YOUR_APK_SIGNATURE_HEX";
        }
    }

    // 핵 도구가 감지 되었을 때 경고
    public static bool dectectHackTool {
        // True if any one of the four package names checked below is installed.
        get {
            // 1) Lucky Patcher
            //      1-1) "com.dimonvideo.luckypatcher"
            // 2) Freedom
            //      2-1) "com.chelpus.lackypatch"
            //      2-2) "com.android.vending.billing.InAppBillingService.LUCK"
            // 3) X Modder
            //      3-1) "com.android.vending.billing.InAppBillingService.LACK"
            if(AndroidTool.PackageExists("com.dimonvideo.luckypatcher") ||
                AndroidTool.PackageExists("com.chelpus.lackypatch") ||
                AndroidTool.PackageExists("com.android.vending.billing.InAppBillingService.LUCK") ||
                AndroidTool.PackageExists("com.android.vending.billing.InAppBillingService.LACK")) {
				return true;
			}
			
			return false;
		}
	}

	// 핵 도구가 감지 되었을 때 경고
	public static bool basicWaring {
		get {
			bool dectect	= true;
			// Comparing with a local true is the same as reading dectectHackTool, so this is true
			// when the signature check fails or a listed package is found.
			return validAPK == false || dectectHackTool == dectect;
		}
	}

	// METHOD
    public static void Initialize() {
        // The guard turns later calls into no-ops, so begin keeps the first snapshot for as long
        // as the static fields live.
        if(_initialize) {
            return;
        }

        motorbikeSumData.Initialize();
        riderSumData.Initialize();
        suitSumData.Initialize();
        helmetSumData.Initialize();

        coinSumData.Initialize();
        oilSumData.Initialize();

        playHelmetSumData.Initialize();

        engineOilSumData.Initialize();
        tireSumData.Initialize();

        upgradePieceSumData.Initialize();

        eventSumData.Initialize();

        _initialize = true;
    }

    public static void ShowWarningPopup() {
        // Quits the app from the popup's callback; the remaining arguments pass true and the
        // default auto-close time.
        UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Hack tool has been detected.", () => {
            GameRealtimeManager.instance.ApplicationQuit();
        },
        true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
    }
}
