/*
 * Shows one randomly chosen loading panel with a random tip as its subtitle, plays optional audio
 * for viewTime seconds, then fades the curtain out while lowering the audio volume to match, and
 * starts the race.
 */
using UnityEngine;
using System.Collections;

public class UI_Loading : UI
{
	public Transform[] shows;
	public string audioID;
	public float viewTime = 2.0f;
	public float fadeOutTime = 0.5f;

	AudioObject _audio;

	protected void Start ()
	{
		base.Start ();

		Transform show = shows[Random.Range (0, shows.Length)];

		// The integer Random.Range excludes its upper bound, so the tip index runs from 0 to
		// EXPLAIN_COUNT - 1.
		TransformTool.Find<UILabel> (show, "Subtitle").text = Localization.Get (UI_Lobby.GetExplainMessage (Random.Range (0, UI_Lobby.EXPLAIN_COUNT)));
		show.gameObject.SetActive (true);

		StartCoroutine (Loading ());
	}

	IEnumerator Loading ()
	{
		if (!string.IsNullOrEmpty (audioID))
			_audio = AudioController.instance.Play (audioID, null);
		
		yield return new WaitForSeconds (viewTime);

		if (fadeOutTime > 0f)
			yield return StartCoroutine (UI_Curtain.Show_0 (null).Fade_01_Process (fadeOutTime, 0f, (UI_Curtain ui_Curtain, float value, bool complete) => {
				if (_audio != null)
					_audio.volume = 1f - value;
			}));

		GamePlaying.instance.StartRace (false);
	}
}
