/*
 * Watches lobby state each frame once Awake has cached GameData and GameSetting. While not paused
 * and in the lobby, it shows a one-time review prompt from level 7 and hands out pending rewards
 * or queued reward events one per frame when no blocking UI is open. It also sets the
 * explain-message flag on a 60-second timer while no tutorial is shown. Whether or not it is in
 * the lobby, it reads the selected purchased motorbike's engine oil and tire condition into the
 * repair bitmask. Repair messages from ShowRepairMessage are kept in a list so CloseRepairMessages
 * can close them all together, which happens on its own once repair drops back to 0.
 */
using UnityEngine;

public class LobbyMonitor : SingletonMonoBehaviour<LobbyMonitor>
{
	/// <summary>
	/// NewInstance(true) is called only while _instance is still null, so the first access creates
	/// the object and later accesses reuse it.
	/// </summary>
	public static LobbyMonitor instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = NewInstance(true);
			}
			
			return _instance;
		}
	}
	static private LobbyMonitor _instance = null;
	
	static public readonly float EXPLAIN_MESSAGE_REFRESH_TIME	= 60;
	static public readonly float REPAIR_RATIO					= 0.7f;
	static public readonly float REPAIR_MESSAGE_REFRESH_TIME	= 180;
	
	public bool		pause			= false;
	
	public bool		lobby			= true;
	
	
	private GameData	_gameData		= null;
	private GameSetting	_gameSetting	= null;
	
	/// <summary>
	/// Setting this through the property restarts the countdown; Update writes the backing field
	/// directly, so its own trigger leaves the timer as TimeCount.Update left it.
	/// </summary>
	public bool isExplainMessage
	{
		get { return _isExplainMessage; }
		set
		{
			_isExplainMessage = value;
			_explainMessageRefreshTimeCount.Reset();
		}
	}
	private bool _isExplainMessage = false;
	
	private TimeCount _explainMessageRefreshTimeCount = new TimeCount(EXPLAIN_MESSAGE_REFRESH_TIME);
	
	public string	classCampaignEnabled				= null;
	
	/// <summary>
	/// IDs and mileages start at -1 so the first Update sees a mismatch and loads the bike's
	/// values; the ratios start at 1.0, above REPAIR_RATIO, so nothing needs repair before that.
	/// </summary>
	private int		_motorbikeID						= -1;
	private int		_motorbikeEngineOilID				= -1;
	private int		_motorbikeMileageAfterEngineOilChange	= -1;
	private float	_motorbikeEngineOilConditionRatio			= 1.0f;
	private int		_motorbikeTireID					= -1;
	private int		_motorbikeMileageAfterTireChange		= -1;
	private float	_motorbikeTireConditionRatio				= 1.0f;
	
	public bool		isMotorbikeEngineOilRepair			= false;
	public bool		isMotorbikeTireRepair				= false;
	
	private System.Collections.Generic.List<UI_Message> _repairMessages	= new System.Collections.Generic.List<UI_Message>();
	private TimeCount _repairMessageRefreshTimeCount = new TimeCount(REPAIR_MESSAGE_REFRESH_TIME);
	
	/*
	 * 0	정상
	 * 1	엔진오일 교체
	 * 2	타이어 교체
	 * 3	엔진오일 & 타이어 교체
	 */
	public int		repair								= 0;
	/// <summary>
	/// Set by CloseRepairMessages; cleared when the selected bike changes or when the 180-second
	/// repair timer fires.
	/// </summary>
	public bool		isRepairMessageUserClose			= false;
	
	public bool isRepairMessagesClose
	{
		get { return _repairMessages.Count <= 0; }
	}
	
	
	protected void Awake()
	{
		_gameData		= GameData.instance;
		_gameSetting	= GameSetting.instance;
	}
	
	protected void Update()
	{
		if(pause == true)
		{
			return;
		}
		
		if(lobby == true)
		{
			// The flag is set before the popup opens, so later frames skip this block.
			if(_gameSetting.starPointReviewMessage == false && 7 <= _gameData.level.value)
			{
				_gameSetting.starPointReviewMessage = true;
				UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, "Star point review message", (ui_Popup, button) =>
				{
					// Only button "2" opens the market URL; every button closes the popup.
					if(button == "2")
					{
						Application.OpenURL(_gameData.marketURL);
					}
					
					ui_Popup.Close();
				});
			}
			
			// Rewards wait while classCampaignEnabled holds text or the product popup is open; a
			// pending notify reward takes priority over queued event popups.
			if(string.IsNullOrEmpty(classCampaignEnabled) == true && UI.IsNullOrClose(UI_ProductPopup.instance) == true)
			{
				if(_gameData.isHaveNotifyReward == true)
				{
					string message;
					int addGoodsValue;
					
					if(_gameData.ProcessNotifyReward(out message, out addGoodsValue) == true)
					{
						UI_ProductPopup.Show(message, addGoodsValue);
					}
				}
				else if(UI.IsNullOrClose(UI_Event.instance) == true && UI.IsNullOrClose(UI_EventPopup.instance) == true && UI.IsNullOrClose(UI_UpgradePieceGameMachine.instance) == true && 0 < _gameData.showRewardEventDatas.Count)
				{
					// The first queued event is removed as it is shown, so the queue drains one
					// entry per frame while the blocking UIs stay closed.
					GameData.EventData eventData = _gameData.showRewardEventDatas[0];
					_gameData.showRewardEventDatas.Remove(eventData);
					
					UI_EventPopup.Show(eventData);
				}
			}
			
			if(UI_Tutorial.instance == null)
			{
				if(_explainMessageRefreshTimeCount.Update(CTime.instance.deltaTime) == true)
				{
					_isExplainMessage = true;
				}
			}
		}
		
		// Switching bikes restarts the repair-message timer and clears the user-closed flag.
		if(_motorbikeID != _gameData.selectPurchaseMotorbike.ID)
		{
			_motorbikeID = _gameData.selectPurchaseMotorbike.ID;
			
			_repairMessageRefreshTimeCount.Reset();
			isRepairMessageUserClose = false;
		}
		
		if(_repairMessageRefreshTimeCount.Update(CTime.instance.deltaTime) == true)
		{
			isRepairMessageUserClose = false;
		}
		
		
		// The condition ratio is re-read only when the oil ID or mileage changes.
		if(_motorbikeEngineOilID != _gameData.selectPurchaseMotorbike.engineOilID || _motorbikeMileageAfterEngineOilChange != _gameData.selectPurchaseMotorbike.mileageAfterEngineOilChange)
		{
			_motorbikeEngineOilID				= _gameData.selectPurchaseMotorbike.engineOilID;
			_motorbikeMileageAfterEngineOilChange	= _gameData.selectPurchaseMotorbike.mileageAfterEngineOilChange;
			_motorbikeEngineOilConditionRatio		= _gameData.selectPurchaseMotorbike.engineOilConditionRatio;
		}
		
		// repair is assigned here, not combined, so it is rebuilt every frame: oil 0.6 gives 1,
		// then tire 0.5 ORs in 2 for 3; oil 0.8 and tire 0.9 leave 0.
		if(_motorbikeEngineOilConditionRatio <= REPAIR_RATIO)
		{
			repair = 1;
			isMotorbikeEngineOilRepair = true;
		}
		else
		{
			repair = 0;
			isMotorbikeEngineOilRepair = false;
		}
		
		if(_motorbikeTireID != _gameData.selectPurchaseMotorbike.tireID || _motorbikeMileageAfterTireChange != _gameData.selectPurchaseMotorbike.mileageAfterTireChange)
		{
			_motorbikeTireID						= _gameData.selectPurchaseMotorbike.tireID;
			_motorbikeMileageAfterTireChange		= _gameData.selectPurchaseMotorbike.mileageAfterTireChange;
			_motorbikeTireConditionRatio			= _gameData.selectPurchaseMotorbike.tireConditionRatio;
		}
		
		if(_motorbikeTireConditionRatio <= REPAIR_RATIO)
		{
			repair |= 2;
			isMotorbikeTireRepair = true;
		}
		else
		{
			isMotorbikeTireRepair = false;
		}
		
		// Passing false keeps isRepairMessageUserClose false, since the player did not close them.
		if(repair == 0 && 0 < _repairMessages.Count)
		{
			CloseRepairMessages(false);
		}
	}
	
	/// <summary>
	/// Shows the repair hint pointing at parent and records it so CloseRepairMessages can close it
	/// later.
	/// </summary>
	public UI_Message ShowRepairMessage(Component parent, UI_Message.PointPosition pointPosition, float pointPositionRatio = 0.5f)
	{
		UI_Message ui_Message = UI_Message.Show(parent, "Image - Tools (128)", UI_Message.ICON_HEIGHT, "The performance of the motorbike has been dropped.\nPlease click the Repair button to repair!", pointPosition, pointPositionRatio, OnRepairMessageButtonClick);
		
		_repairMessages.Add(ui_Message);
		
		return ui_Message;
	}

	/// <summary>
	/// Any button on any repair message closes all of them as a user close.
	/// </summary>
	private void OnRepairMessageButtonClick(UI_Message ui_Message, string button)
	{
		CloseRepairMessages();
	}
	
	/// <summary>
	/// Null entries in the list are skipped. The list is always cleared, the timer restarted, and
	/// the user flag recorded, even when nothing was open.
	/// </summary>
	public void CloseRepairMessages(bool user = true)
	{
		{
			UI_Message ui_Message;
			
			int i = 0;
			int iMax = _repairMessages.Count;
			
			for(; i < iMax; i++)
			{
				ui_Message = _repairMessages[i];
				
				if(ui_Message != null)
				{
					ui_Message.Close();
				}
			}
		}
		
		_repairMessages.Clear();
		
		_repairMessageRefreshTimeCount.Reset();
		isRepairMessageUserClose = user;
	}
}
