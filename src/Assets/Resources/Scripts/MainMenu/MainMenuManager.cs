/*
 * Prepares the main menu on load. It sets a 30 fps target, optionally wipes PlayerPrefs, loads
 * player data and registers the mission table. It then optionally writes test progress through
 * ZuoBi and lets each MainMenuScene unlock or lock itself in order, until one sets stopUnlock.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenuManager : MonoBehaviour
{
    public MainMenuScene[] scenes;

    /// <summary>
    /// Set by MainMenuScene.UnlockOrLock when a scene's unlock condition fails. Awake stops
    /// visiting scenes once it is true.
    /// </summary>
    public bool stopUnlock;

    public SceneMissionInfo[] missions;

    public bool zuoBiSwitch;

    public int zuoBiLastSceneNum;

    public int zuoBiLastSceneMissionNum;

    public bool deleteDataSwitch;

    public virtual void Awake()
    {
        Application.targetFrameRate = 30;
        // Deletion runs before LoadData, so the load sees empty prefs.
        if (deleteDataSwitch) PlayerPrefs.DeleteAll();
        // Data must be loaded before ZuoBi and the scene loop, because both read
        // PlayerInformation.sceneDatas.
        PlayerInformation.LoadData(this);
        MissionInfo.SetMission(missions);
        if (zuoBiSwitch) ZuoBi(zuoBiLastSceneNum, zuoBiLastSceneMissionNum);
        int sceneNum;
        for (sceneNum = 0; sceneNum < scenes.Length; sceneNum++) { if (!stopUnlock) scenes[sceneNum].UnlockOrLock(sceneNum, this); else { break; } }
        GC.Collect();
    }

    /// <summary>
    /// Saves 1, 1 for each mission of the scenes before lastScene. In scene lastScene-1, only
    /// missions below lastSceneMission are saved, since the skip test reduces to sceneMissionNum
    /// &gt;= lastSceneMission. Example: with lastScene 2, lastSceneMission 3 and five missions per
    /// scene, scene 0 missions 0–4 and scene 1 missions 0–2 are saved.
    /// </summary>
    public virtual void ZuoBi(int lastScene, int lastSceneMission)
    {
        SceneData[] sceneDatas;
        sceneDatas = PlayerInformation.sceneDatas;
        int sceneMissionNum;
        int sceneNum;
        for (sceneNum = 0; sceneNum < lastScene; sceneNum++)
        {
            for (sceneMissionNum = 0; sceneMissionNum < sceneDatas[sceneNum].missionFinishGrade.Length; sceneMissionNum++)
            {
                if (sceneNum == lastScene - 1 && sceneMissionNum >= sceneDatas[sceneNum].missionFinishGrade.Length - (sceneDatas[sceneNum].missionFinishGrade.Length - lastSceneMission))
                {
                    continue;
                }
                PlayerInformation.SaveSceneData2(sceneNum, sceneMissionNum, 1, 1);
            }
        }
    }
}
