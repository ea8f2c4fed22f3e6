/*
 * Declares two scroll-view linkers whose fields are wired in the inspector. One is a campaign
 * group card with overall, amateur, pro and championship star and completion sliders; the other is
 * a single race entry with world record rows and lap times.
 */
using System;
using UnityEngine;

#region Linker

public class UI_Race_CampaignGroupUILinker : UIScrollViewHelperUILinker {
	/// <summary>
	/// Excluded from Unity serialization; the bound group data is assigned in code at runtime.
	/// </summary>
	[NonSerialized]
	public GameData.CampaignGroupData groupData;

	public UITexture root;
	public UILabel title;
	public UISlider starSlider;
	public UILabel starValue;
	public UISlider completeSlider;
	public UILabel completeValue;

	public UISprite amateurRoot;
	public UIButton amateurButton;
	public UISlider amateurStarSlider;
	public UILabel amateurStarValue;
	public UISlider amateurCompleteSlider;
	public UILabel amateurCompleteValue;

	public UISprite proRoot;
	public UIButton proButton;
	public UISlider proStarSlider;
	public UILabel proStarValue;
	public UISlider proCompleteSlider;
	public UILabel proCompleteValue;

	public UISprite championshipRoot;
	public UIButton championshipButton;
	public UISlider championshipStarSlider;
	public UILabel championshipStarValue;
	public UISlider championshipCompleteSlider;
	public UILabel championshipCompleteValue;
}

public class UI_Race_UILinker : UIScrollViewHelperUILinker {
	[NonSerialized]
	public GameData.RaceData data;

	public UI_Race_UILinker _1;
	public UI_Race_UILinker _2;

	public UIButton frameButton;
	public UISprite frameImage;
	public UISprite mapTitleImage;
	public UISprite classGuide;
	public UILabel class_;
	public UILabel title;
	public GameObject[] stars;
	public GameObject updateButton;
	public GameObject progressBar;
	public UILabel level;
	public GameObject newBadge;
	public UILabel contents;
	public UILabel highlightContents;
	public GameObject worldRecordRecords;
	/// <summary>
	/// One row linker per world record entry shown under this race; rows are laid out through their
	/// Set method.
	/// </summary>
	public UI_Race_WorldRecordRecordUILinker[] worldRecordRecordUILinkers;
	public Transform selectUser;
	public UILabel totalLapTime;
	public UILabel bestLapTime;
}
#endregion
