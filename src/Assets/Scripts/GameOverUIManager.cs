/*
 * Plays the timed end-of-mission screen: StartGameoverUIs stores the result, then schedules the
 * other methods with Invoke and InvokeRepeating so that black walls, result text, a cup panel,
 * scene and money text and the buttons appear in stages over about five seconds. Each repeating
 * method raises an alpha or position a little per call with Mathf.Lerp and cancels its own
 * repetition by name once it is close enough. The private fields carry the start arguments to
 * those callbacks, because Invoke can only call a method by name and cannot pass arguments.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameOverUIManager : MonoBehaviour
{
	/// <summary>
	/// Turned down when the sequence starts and back up when the scene and money text begins, at
	/// the 3 second mark.
	/// </summary>
	public BGM bgm;
	
	/// <summary>
	/// Slid horizontally toward local x 0 by ShowMission2.
	/// </summary>
	public Transform missionsRoot;
	/// <summary>
	/// Only the panel that matches cupNum is activated, in ShowMission; nothing here deactivates
	/// the others.
	/// </summary>
	public GameObject goldMissions;
	public GameObject silverMissions;
	public GameObject copperMissions;
	public GameObject blackMissions;
	public exSpriteFont missionInfoFont;
	public exSpriteFont missionRewardsFont;

	public exSpriteFont sceneNameFont;
	public exSpriteFont sceneCompleteFont;
	public exSpriteFont missionName;
	public exSpriteFont missionResult;
	public exSprite moneyBG;
	public exSpriteFont moneyFont;
	public GameObject buttons;
	public exSpriteBorder restartButton;
	public exSpriteFont restartButtonFont;
	public exSprite backButton;
	public exSpriteFont backButtonFont;
	
	public exSprite gameOverBlackWall;
	public exSprite missionResultBlackWall;
	
	/// <summary>
	/// Set by StartGameoverUIs and read later by the delayed callbacks.
	/// </summary>
	private string missionName_String;
	private string missionResult_String;
	private int cupNum;
	private int sceneNum;
	
	/// <summary>
	/// Plays the same clip as PlaySound_FontFlyIn.
	/// </summary>
	virtual public void PlaySound_FinishFlyIn (){
		AudioSource.PlayClipAtPoint(StaticAudioManager.fontFlyIn_staitc , Vector3.zero);
	}

	virtual public void PlaySound_FontFlyIn (){
		AudioSource.PlayClipAtPoint(StaticAudioManager.fontFlyIn_staitc , Vector3.zero);
	}
	
	/// <summary>
	/// Must run through StartCoroutine: as an iterator its body, including the volume change, only
	/// runs when iterated. Schedule from the call: result wall at 0.4 s (skipped for scene type 4),
	/// name and result text at 0.5 s, game-over wall at 1.8 s, cup panel at 2 s, scene, money and
	/// button fades at 3 s, and buttons active at 5 s.
	/// </summary>
	virtual public IEnumerator StartGameoverUIs(string missionType, string result, int cupNum, int sceneNum){
		bgm.VolumeTurnDown();
		missionName_String = missionType;
		missionResult_String = result;
		this.cupNum = cupNum;
		this.sceneNum = sceneNum;
		if(PlayerInformation.sceneType != 4) InvokeRepeating("ShowMissionResultBlackWall" , 0.4F , 0.03F);
		Invoke("ShowTimeFont" , 0.5F);
		InvokeRepeating("ShowGameOverBlackWall" , 1.8F , 0.03F);
		Invoke("ShowMission" , 2f);
		Invoke("ShowSceneAndMissionInfoAndMoneyAndButton" , 3F);
		yield return new WaitForSeconds (5);
		buttons.SetActive(true);
	}
	
	/// <summary>
	/// Texts are assigned before the fades start, so they are set while still at their current
	/// alpha.
	/// </summary>
	virtual public void ShowTimeFont(){
		PlaySound_FontFlyIn();
		missionName.text = missionName_String;
		missionResult.text = missionResult_String;
		InvokeRepeating("ShowTimeFont2" , 0.03F , 0.03F);
		InvokeRepeating("ShowTimeFont3" , 0.2F , 0.03F);
	}
	
	/// <summary>
	/// With a 60 fps frame (deltaTime about 0.0167) the factor is about 0.5, so alpha goes 0, 0.5,
	/// 0.75, 0.875 and passes 0.99 after about seven calls; above 30 fps Lerp clamps t to 1 and it
	/// snaps in one call.
	/// </summary>
	virtual public void ShowTimeFont2(){
		Color topColor = missionName.topColor;
		topColor.a = Mathf.Lerp(topColor.a, 1, Time.deltaTime * 30);
		missionName.topColor = topColor;
		Color botColor = missionName.botColor;
		botColor.a = Mathf.Lerp(botColor.a, 1, Time.deltaTime * 30);
		missionName.botColor = botColor;
		// Only the top color is tested; the bottom color follows the same curve from its own start
		// value.
		if (missionName.topColor.a >= 0.99f) 
			CancelInvoke("ShowTimeFont2");
	}

	virtual public void ShowTimeFont3(){
		Color topColor = missionResult.topColor;
		topColor.a = Mathf.Lerp(topColor.a, 1, Time.deltaTime * 30);
		missionResult.topColor = topColor;
		Color botColor = missionResult.botColor;
		botColor.a = Mathf.Lerp(botColor.a, 1, Time.deltaTime * 30);
		missionResult.botColor = botColor;
		if (missionResult.topColor.a >= 0.99f) 
			CancelInvoke("ShowTimeFont3");
	}
	
	/// <summary>
	/// Factor 5 closes about 8% of the gap per call at 60 fps, so reaching 0.99 from 0 takes about
	/// 55 calls.
	/// </summary>
	virtual public void ShowMissionResultBlackWall (){
		Color color = missionResultBlackWall.color;
		color.a = Mathf.Lerp(color.a, 1, Time.deltaTime * 5);
		missionResultBlackWall.color = color;
		// Lerp only approaches 1, so alpha is forced to exactly 1 before the repetition stops.
		if (missionResultBlackWall.color.a >= 0.99f) {
			color = missionResultBlackWall.color;
			color.a = 1;
			missionResultBlackWall.color = color;
			CancelInvoke("ShowMissionResultBlackWall");
		}
	}
	
	virtual public void ShowGameOverBlackWall (){
		Color color = gameOverBlackWall.color;
		// Factor 1 closes under 2% of the gap per call at 60 fps, about 270 calls from 0, so this
		// wall fades much more slowly than the others.
		color.a = Mathf.Lerp(color.a, 1, Time.deltaTime * 1);
		gameOverBlackWall.color = color;
		if (gameOverBlackWall.color.a >= 0.99f) {
			color = gameOverBlackWall.color;
			color.a = 1;
			gameOverBlackWall.color = color;
			CancelInvoke("ShowGameOverBlackWall");
		}
	}
	
	virtual public void ShowMission (){
		SceneMissionInfo sceneMissionInfo = MissionInfo.sceneMissionInfos[PlayerInformation.missionNum];
		
		// cupNum outside 0 to 3 activates no panel and leaves missionInfoFont unchanged.
		switch (cupNum){
			case 0:
				blackMissions.SetActive(true);
				missionInfoFont.text = "FAILED";
				break;

			case 1:
				copperMissions.SetActive(true);
				missionInfoFont.text = "ACHIEVED BRONZE";
				break;

			case 2:
				silverMissions.SetActive(true);
				missionInfoFont.text = "ACHIEVED SILVER";
				break;

			case 3:
				goldMissions.SetActive(true);
				missionInfoFont.text = "ACHIEVED GOLD";
				break;
		}
		
		// Shows the reward from GetTempMoney with thousands separators, while moneyFont later
		// shows the GetMoney total.
		missionRewardsFont.text = "+ $" + FigureToString.FigureInsertComma(PlayerInformation.GetTempMoney());
		
		PlaySound_FinishFlyIn();
		InvokeRepeating("ShowMission2" , 0.03F , 0.03F);
	}
	
	/// <summary>
	/// Eases x a tenth of the remaining distance times deltaTime each call, so progress depends on
	/// frame time rather than on the 0.03 s interval.
	/// </summary>
	virtual public void ShowMission2 (){
		Vector3 localPosition = missionsRoot.localPosition;
		localPosition.x = Mathf.Lerp(localPosition.x, 0, Time.deltaTime * 10);
		missionsRoot.localPosition = localPosition;
		// The stop test expects a start left of 0; from a positive x the first call already passes
		// it.
		if (missionsRoot.localPosition.x >= -0.01f) 
			CancelInvoke("ShowMission2");
	}
	
	/// <summary>
	/// Each fade below starts 0.5 s after the previous one, giving the staggered reveal.
	/// </summary>
	virtual public void ShowSceneAndMissionInfoAndMoneyAndButton (){
		bgm.VolumeTurnUp();
		sceneNameFont.text = PlayerInformation.missionName;
		
		if (cupNum == 0)
			sceneCompleteFont.text = "FAILED";
		else
			sceneCompleteFont.text = "COMPLETED";

		moneyFont.text = "$" + FigureToString.FigureInsertComma(PlayerInformation.GetMoney());
		
		InvokeRepeating("ShowSceneName" , 0.03F , 0.03F);
		PlaySound_FontFlyIn();
		InvokeRepeating("ShowSceneComplete" , 0.5F , 0.03F);
		// Together with the direct call above, the fly-in sound plays twice, at 0 s and at 0.5 s,
		// matching the first two text fades.
		Invoke("PlaySound_FontFlyIn" , 0.5F);
		InvokeRepeating("ShowMissionCupInfo" , 1F , 0.03F);
		InvokeRepeating("ShowMissionRewards" , 1.5F , 0.03F);
		InvokeRepeating("ShowMoney" , 2F , 0.03F);
		InvokeRepeating("ShowButtons" , 2.5F , 0.03F);
	}
	
	/// <summary>
	/// The five fades from here down share factor 5 and stop on the top color alpha only, as
	/// ShowTimeFont2 does.
	/// </summary>
	virtual public void ShowSceneName(){
		Color topColor = sceneNameFont.topColor;
		topColor.a = Mathf.Lerp(topColor.a, 1, Time.deltaTime * 5);
		sceneNameFont.topColor = topColor;
		Color botColor = sceneNameFont.botColor;
		botColor.a = Mathf.Lerp(botColor.a, 1, Time.deltaTime * 5);
		sceneNameFont.botColor = botColor;
		if (sceneNameFont.topColor.a >= 0.99f) 
			CancelInvoke("ShowSceneName");
	}

	virtual public void ShowSceneComplete(){
		Color topColor = sceneCompleteFont.topColor;
		topColor.a = Mathf.Lerp(topColor.a, 1, Time.deltaTime * 5);
		sceneCompleteFont.topColor = topColor;
		Color botColor = sceneCompleteFont.botColor;
		botColor.a = Mathf.Lerp(botColor.a, 1, Time.deltaTime * 5);
		sceneCompleteFont.botColor = botColor;
		if (sceneCompleteFont.topColor.a >= 0.99f) 
			CancelInvoke("ShowSceneComplete");
	}
	
	virtual public void ShowMissionCupInfo(){
		Color topColor = missionInfoFont.topColor;
		topColor.a = Mathf.Lerp(topColor.a, 1, Time.deltaTime * 5);
		missionInfoFont.topColor = topColor;
		Color botColor = missionInfoFont.botColor;
		botColor.a = Mathf.Lerp(botColor.a, 1, Time.deltaTime * 5);
		missionInfoFont.botColor = botColor;
		if (missionInfoFont.topColor.a >= 0.99f) 
			CancelInvoke("ShowMissionCupInfo");
	}
	
	virtual public void ShowMissionRewards(){
		Color topColor = missionRewardsFont.topColor;
		topColor.a = Mathf.Lerp(topColor.a, 1, Time.deltaTime * 5);
		missionRewardsFont.topColor = topColor;
		Color botColor = missionRewardsFont.botColor;
		botColor.a = Mathf.Lerp(botColor.a, 1, Time.deltaTime * 5);
		missionRewardsFont.botColor = botColor;
		if (missionRewardsFont.topColor.a >= 0.99f) 
			CancelInvoke("ShowMissionRewards");
	}
	
	virtual public void ShowMoney(){
		// Set again on every repetition until the money fade ends.
		myunityads.showunity3dads = true;
		Color topColor = moneyFont.topColor;
		topColor.a = Mathf.Lerp(topColor.a, 1, Time.deltaTime * 5);
		moneyFont.topColor = topColor;
		Color botColor = moneyFont.botColor;
		botColor.a = Mathf.Lerp(botColor.a, 1, Time.deltaTime * 5);
		moneyFont.botColor = botColor;
		Color bgColor = moneyBG.color;
		bgColor.a = Mathf.Lerp(bgColor.a, 1, Time.deltaTime * 5);
		moneyBG.color = bgColor;
		if (moneyFont.topColor.a >= 0.99f) 
			CancelInvoke("ShowMoney");
	}
	
	/// <summary>
	/// All six parts fade at the same rate, but only the restart text alpha decides when the
	/// repetition stops.
	/// </summary>
	virtual public void ShowButtons(){
		Color restartTopColor = restartButtonFont.topColor;
		restartTopColor.a = Mathf.Lerp(restartTopColor.a, 1, Time.deltaTime * 5);
		restartButtonFont.topColor = restartTopColor;
		Color restartBotColor = restartButtonFont.botColor;
		restartBotColor.a = Mathf.Lerp(restartBotColor.a, 1, Time.deltaTime * 5);
		restartButtonFont.botColor = restartBotColor;
		Color restartColor = restartButton.color;
		restartColor.a = Mathf.Lerp(restartColor.a, 1, Time.deltaTime * 5);
		restartButton.color = restartColor;
		Color backTopColor = backButtonFont.topColor;
		backTopColor.a = Mathf.Lerp(backTopColor.a, 1, Time.deltaTime * 5);
		backButtonFont.topColor = backTopColor;
		Color backBotColor = backButtonFont.botColor;
		backBotColor.a = Mathf.Lerp(backBotColor.a, 1, Time.deltaTime * 5);
		backButtonFont.botColor = backBotColor;
		Color backColor = backButton.color;
		backColor.a = Mathf.Lerp(backColor.a, 1, Time.deltaTime * 5);
		backButton.color = backColor;
		if (restartButtonFont.topColor.a >= 0.99f) 
			CancelInvoke("ShowButtons");
	}
}
