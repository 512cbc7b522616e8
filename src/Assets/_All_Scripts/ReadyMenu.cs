/*
 * Fills the ready menu's six labels for the current mission: three reward amounts and three goal
 * lines whose wording depends on the scene type. Mission data comes from a static table indexed by
 * the player's mission number.
 */
using UnityEngine;


public class ReadyMenu : MonoBehaviour
{
	public exSpriteFont goldMissionInfo;
	public exSpriteFont silverMissionInfo;
	public exSpriteFont copperMissionInfo;
	public exSpriteFont rewards_GoldInfo;
	public exSpriteFont rewards_SilverInfo;
	public exSpriteFont rewards_CopperInfo;
	
	public void UpdateMissionInfo()
	{
		SceneMissionInfo sceneMissionInfo;
		sceneMissionInfo = MissionInfo.sceneMissionInfos[PlayerInformation.missionNum];
		// Arguments 3, 2 and 1 stand for gold, silver and copper; each result is shown after a
		// dollar sign with comma-grouped digits.
		rewards_GoldInfo.text = ("$" + FigureToString.FigureInsertComma(PlayerInformation.CalculateReward(3)));
		rewards_SilverInfo.text = ("$" + FigureToString.FigureInsertComma(PlayerInformation.CalculateReward(2)));
		rewards_CopperInfo.text = ("$" + FigureToString.FigureInsertComma(PlayerInformation.CalculateReward(1)));
		// Scene types 0 to 4 pick race time, enemies destroyed, planes shot down, average speed or
		// boss; any other value leaves the goal labels as they were.
		switch (PlayerInformation.sceneType)
		{
		case 0:
			goldMissionInfo.text = ("     BEAT " + TimeFormat.TimeFormatTo_mm_ss_ms(sceneMissionInfo.raceTime_Gold));
			silverMissionInfo.text = ("     BEAT " + TimeFormat.TimeFormatTo_mm_ss_ms(sceneMissionInfo.raceTime_Silver));
			copperMissionInfo.text = ("     BEAT " + TimeFormat.TimeFormatTo_mm_ss_ms(sceneMissionInfo.raceTime_Copper));
			break;
		case 1:
			goldMissionInfo.text = ("  BEAT " + sceneMissionInfo.destroy_Gold + " ENEMIES");
			silverMissionInfo.text = ("  BEAT " + sceneMissionInfo.destroy_Silver + " ENEMIES");
			copperMissionInfo.text = ("  BEAT " + sceneMissionInfo.destroy_Copper + " ENEMIES");
			break;
		case 2:
			goldMissionInfo.text = ("   BEAT " + sceneMissionInfo.shootDown + " PLANES");
			// Silver and copper come from the single shootDown count: with shootDown 10 the three
			// labels read 10, 9 and 8.
			silverMissionInfo.text = ("   BEAT " + (sceneMissionInfo.shootDown - 1) + " PLANES");
			copperMissionInfo.text = ("   BEAT " + (sceneMissionInfo.shootDown - 2) + " PLANES");
			break;
		case 3:
			goldMissionInfo.text = ("AVG.SPD " + sceneMissionInfo.averageSpeed_Gold + "KPH");
			silverMissionInfo.text = ("AVG.SPD " + sceneMissionInfo.averageSpeed_Silver + "KPH");
			copperMissionInfo.text = ("AVG.SPD " + sceneMissionInfo.averageSpeed_Copper + "KPH");
			break;
		case 4:
			goldMissionInfo.text = ("     BEAT BOSS");
			// A boss scene has one goal, so the lower two labels are blanked.
			silverMissionInfo.text = string.Empty;
			copperMissionInfo.text = string.Empty;
			break;
		}
			
	}

}
