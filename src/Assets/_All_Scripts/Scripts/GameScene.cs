/*
 * Opens and closes a scene's mission panel through chained InvokeRepeating steps. Opening unfolds
 * the background, then slides the wall and scene name and fades in the best-time text, and the end
 * of that fade turns off the near wall collider. Closing turns the near wall back on, reverses the
 * slide and fade, and once the wall is back at zero shrinks the background and calls Reset.
 */
using UnityEngine;

public class GameScene : MonoBehaviour
{
	public bool isBossScene;
	public GameObject sceneMenu;
	public GameObject missionsContent;
	public Transform missionsBG;
	public Transform missionsBGWall;
	
	public exSpriteFont sceneNameFont;
	public exSpriteFont bestTimeFont;
	
	/// <summary>
	/// wall_Near is turned off when the best-time fade completes and back on by MissionsClose and
	/// Reset.
	/// </summary>
	public Collider wall_Far;
	public Collider wall_Near;
	
	public int sceneName;
	public int sceneMissionNum;
	public int missionNum;
	public string missionName;
	
	public int sceneIndex;
	
	public int sceneRouteNum;
	
	public int sceneType;
   	
	/// <summary>
	/// Sets every animated element to its closed state at once: menu and content hidden, background
	/// scaled to zero, wall at x 0, scene name at x -18, best-time text fully transparent and both
	/// walls enabled. The last closing step calls it.
	/// </summary>
	public void Reset()
	{
		sceneMenu.SetActive(false);
		missionsContent.SetActive(false);
		missionsBG.localScale = Vector3.zero;
		missionsBGWall.localPosition = new Vector3(0, missionsBGWall.localPosition.y, missionsBGWall.localPosition.z);
		sceneNameFont.transform.localPosition = new Vector3(-18, sceneNameFont.transform.localPosition.y, sceneNameFont.transform.localPosition.z);
		bestTimeFont.topColor = new Color(bestTimeFont.topColor.r, bestTimeFont.topColor.g, bestTimeFont.topColor.b, 0);
		bestTimeFont.botColor = new Color(bestTimeFont.botColor.r, bestTimeFont.botColor.g, bestTimeFont.botColor.b, 0);
		wall_Far.enabled = true;
		wall_Near.enabled = true;
	}
	
	/// <summary>
	/// Only the unfold step is scheduled here; the slide and fade steps start when it finishes.
	/// </summary>
	public void MissionsOpen()
	{
		sceneMenu.SetActive(true);
		InvokeRepeating("MissionsBGUnfold", 0.02f, 0.02f);
	}
	
	public void MissionsBGUnfold()
	{
		// A factor of deltaTime*20 closes a fixed share of the remaining gap each tick, about 40%
		// when deltaTime is 0.02, so the scale never reaches one by itself and the 0.99 check
		// snaps it.
		missionsBG.localScale = Vector3.Lerp(missionsBG.localScale, Vector3.one, Time.deltaTime * 20);
		if(missionsBG.localScale.x >= 0.99f)
		{
			missionsBG.localScale = Vector3.one;
			// Cancelling before scheduling the next steps matters: left running, this step would
			// pass the check again and schedule duplicate copies of them.
			CancelInvoke("MissionsBGUnfold");
			missionsContent.SetActive(true);
			InvokeRepeating("MissionsBGWallMove", 0.02f, 0.02f);
			InvokeRepeating("SceneNameMove", 0.02f, 0.02f);
			InvokeRepeating("BestTimeShow", 0.02f, 0.02f);
		}
	}
	
	public void MissionsBGWallMove()
	{
		// Moves at a steady 160 units per second instead of easing, about 3.2 units per tick at
		// deltaTime 0.02, and is clamped at 38.
		missionsBGWall.localPosition = new Vector3(missionsBGWall.localPosition.x + Time.deltaTime * 40 * 4, missionsBGWall.localPosition.y, missionsBGWall.localPosition.z);
		if(missionsBGWall.localPosition.x >= 38)
		{
			missionsBGWall.localPosition = new Vector3(38, missionsBGWall.localPosition.y, missionsBGWall.localPosition.z);
			CancelInvoke("MissionsBGWallMove");
		}
	}
	
	public void SceneNameMove()
	{
		sceneNameFont.transform.localPosition = new Vector3(Mathf.Lerp(sceneNameFont.transform.localPosition.x, 0f, Time.deltaTime * 20), sceneNameFont.transform.localPosition.y, sceneNameFont.transform.localPosition.z);
		// The name starts at a negative x and eases toward zero, so -0.01 counts as arrived.
		if(sceneNameFont.transform.localPosition.x >= -0.01f)
		{
			sceneNameFont.transform.localPosition = new Vector3(0, sceneNameFont.transform.localPosition.y, sceneNameFont.transform.localPosition.z);
			CancelInvoke("SceneNameMove");
		}
	}
	
	public void BestTimeShow()
	{
		bestTimeFont.topColor = new Color(bestTimeFont.topColor.r, bestTimeFont.topColor.g, bestTimeFont.topColor.b, Mathf.Lerp(bestTimeFont.topColor.a, 1f, Time.deltaTime * 10));
		bestTimeFont.botColor = new Color(bestTimeFont.botColor.r, bestTimeFont.botColor.g, bestTimeFont.botColor.b, Mathf.Lerp(bestTimeFont.botColor.a, 1f, Time.deltaTime * 10));
		// Only the top alpha is tested; both alphas are set to 0 by Reset and eased at the same
		// rate, so they snap to 1 together.
		if(bestTimeFont.topColor.a >= 0.99f)
		{
			bestTimeFont.topColor = new Color(bestTimeFont.topColor.r, bestTimeFont.topColor.g, bestTimeFont.topColor.b, 1);
			bestTimeFont.botColor = new Color(bestTimeFont.botColor.r, bestTimeFont.botColor.g, bestTimeFont.botColor.b, 1);
			CancelInvoke("BestTimeShow");
			
			wall_Near.enabled = false;
		}
		
	}
	
	/// <summary>
	/// All three reverse steps start together; the background shrink is scheduled later by the
	/// wall's reverse step.
	/// </summary>
	public void MissionsClose()
	{
		wall_Near.enabled = true;
		sceneMenu.SetActive(true);
		InvokeRepeating("MissionsBGWallMove_Reverse", 0.02f, 0.02f);
		InvokeRepeating("SceneNameMove_Reverse", 0.02f, 0.02f);
		InvokeRepeating("BestTimeShow_Reverse", 0.02f, 0.02f);
	}
	
	public void MissionsBGUnfold_Reverse()
	{
		// Shrinks at twice the opening factor (deltaTime*40), snaps below 0.01, then Reset hides
		// the menu and re-enables the walls.
		missionsBG.localScale = Vector3.Lerp(missionsBG.localScale, Vector3.zero, Time.deltaTime * 40);
		if(missionsBG.localScale.x <= 0.01f)
		{
			missionsBG.localScale = Vector3.zero;
			CancelInvoke("MissionsBGUnfold_Reverse");
			
			Reset();
		}
	}
	
	public void MissionsBGWallMove_Reverse()
	{
		// Slides back at 320 units per second, twice the opening speed.
		missionsBGWall.localPosition = new Vector3(missionsBGWall.localPosition.x - Time.deltaTime * 40 * 8, missionsBGWall.localPosition.y, missionsBGWall.localPosition.z);
		if(missionsBGWall.localPosition.x <= 0)
		{
			missionsBGWall.localPosition = new Vector3(0, missionsBGWall.localPosition.y, missionsBGWall.localPosition.z);
			CancelInvoke("MissionsBGWallMove_Reverse");
			// Content is hidden before the shrink starts, and the shrink is scheduled only here,
			// so a close runs wall first, then background.
			missionsContent.SetActive(false);
			InvokeRepeating("MissionsBGUnfold_Reverse", 0.02f, 0.02f);
		}
	}
	
	public void SceneNameMove_Reverse()
	{
		// Eases toward -16 and snaps at -15.99; the later Reset moves the name to -18.
		sceneNameFont.transform.localPosition = new Vector3(Mathf.Lerp(sceneNameFont.transform.localPosition.x, -16f, Time.deltaTime * 40), sceneNameFont.transform.localPosition.y, sceneNameFont.transform.localPosition.z);
		if(sceneNameFont.transform.localPosition.x <= -15.99f)
		{
			sceneNameFont.transform.localPosition = new Vector3(-16, sceneNameFont.transform.localPosition.y, sceneNameFont.transform.localPosition.z);
			CancelInvoke("SceneNameMove_Reverse");
		}
	}
	
	public void BestTimeShow_Reverse()
	{
		// Fades both alphas toward 0 at the opening rate and snaps them to 0 once the top alpha is
		// at or below 0.01.
		bestTimeFont.topColor = new Color(bestTimeFont.topColor.r, bestTimeFont.topColor.g, bestTimeFont.topColor.b, Mathf.Lerp(bestTimeFont.topColor.a, 0f, Time.deltaTime * 10));
		bestTimeFont.botColor = new Color(bestTimeFont.botColor.r, bestTimeFont.botColor.g, bestTimeFont.botColor.b, Mathf.Lerp(bestTimeFont.botColor.a, 0f, Time.deltaTime * 10));
		if(bestTimeFont.topColor.a <= 0.01f)
		{
			bestTimeFont.topColor = new Color(bestTimeFont.topColor.r, bestTimeFont.topColor.g, bestTimeFont.topColor.b, 0);
			bestTimeFont.botColor = new Color(bestTimeFont.botColor.r, bestTimeFont.botColor.g, bestTimeFont.botColor.b, 0);
			CancelInvoke("BestTimeShow_Reverse");
		}
	}
}
