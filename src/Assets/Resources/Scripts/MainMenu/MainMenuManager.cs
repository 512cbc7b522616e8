using System;
using UnityEngine;

[Serializable]
public class MainMenuManager : MonoBehaviour
{
    public MainMenuScene[] scenes;

    public bool stopUnlock;

    public SceneMissionInfo[] missions;

    public bool zuoBiSwitch;

    public int zuoBiLastSceneNum;

    public int zuoBiLastSceneMissionNum;

    public bool deleteDataSwitch;

    public virtual void Awake()
    {
        Application.targetFrameRate = 30;
        if (deleteDataSwitch) PlayerPrefs.DeleteAll();
        PlayerInformation.LoadData(this);
        MissionInfo.SetMission(missions);
        if (zuoBiSwitch) ZuoBi(zuoBiLastSceneNum, zuoBiLastSceneMissionNum);
        int num;
        for (num = 0; num < scenes.Length; num++) { if (!stopUnlock) scenes[num].UnlockOrLock(num, this); else { break; } }
        GC.Collect();
    }

    public virtual void ZuoBi(int lastScene, int lastSceneMission)
    {
        SceneData[] sceneDatas;
        sceneDatas = PlayerInformation.sceneDatas;
        int num;
        int num2;
        for (num2 = 0; num2 < lastScene; num2++)
        {
            for (num = 0; num < sceneDatas[num2].missionFinishGrade.Length; num++)
            {
                if (num2 == lastScene - 1 && num >= sceneDatas[num2].missionFinishGrade.Length - (sceneDatas[num2].missionFinishGrade.Length - lastSceneMission))
                {
                    continue;
                }
                PlayerInformation.SaveSceneData2(num2, num, 1, 1);
            }
        }
    }
}
