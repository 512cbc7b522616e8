/*
 * Decides, for each scene on the main menu map, whether the scene is open and how far its missions
 * are unlocked. It reads grade strings from PlayerInformation.sceneDatas, which hold one digit per
 * mission.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MainMenuScene : MonoBehaviour
{
    public MainMenuSceneMission[] missions;

    public GameObject unlockObj;

    public GameObject lockObj;

    public GameObject unlockTargetInfoObj;

    public Vector3 unlockCondition;

    /// <summary>
    /// unlockCondition is used as (scene index, mission index, required grade). Scene 0 skips the
    /// check, and any other scene opens when that digit is at least z; for example, (0, 4, 1) opens
    /// once mission 4 of scene 0 has grade 1 or more. On failure, only the first locked scene shows
    /// its hint, and stopUnlock ends the manager's loop, but this scene's missions are still set
    /// below.
    /// </summary>
    public virtual void UnlockOrLock(int sceneNum, MainMenuManager mainMenuManager)
    {
        if (sceneNum != 0)
        {
            string missionFinishGrade;
            missionFinishGrade = PlayerInformation.sceneDatas[(int)unlockCondition.x].missionFinishGrade;
            if (!(UnityBuiltins.parseInt(missionFinishGrade[(int)unlockCondition.y].ToString()) < unlockCondition.z))
            {
                UnlockScene();
            }
            else
            {
                if (!mainMenuManager.stopUnlock) ShowUnLockTargetInfo();
                mainMenuManager.stopUnlock = true;
            }
        }

        string sceneGrades;
        sceneGrades = PlayerInformation.sceneDatas[sceneNum].missionFinishGrade;
        if (!string.IsNullOrEmpty(sceneGrades))
        {
            bool noFinishFlag;
            noFinishFlag = true;
            int i;
            // Missions with a nonzero digit open with their cup. The first zero opens its mission
            // without a cup and ends the open run, and any later mission is locked. Example:
            // "3200" opens missions 0 and 1 with grades 3 and 2, opens mission 2 with no cup and
            // locks mission 3.
            for (i = 0; i < sceneGrades.Length; i++)
                if (noFinishFlag)
                {
                    if (UnityBuiltins.parseInt(sceneGrades[i].ToString()) != 0)
                        missions[i].Unlock(UnityBuiltins.parseInt(sceneGrades[i].ToString()), TimeFormat.TimeFormatTo_mm_ss_ms(PlayerInformation.sceneDatas[sceneNum].bestTime[i]), sceneNum, i);
                    else
                    {
                        noFinishFlag = false;
                        missions[i].Unlock(0, TimeFormat.TimeFormatTo_mm_ss_ms(PlayerInformation.sceneDatas[sceneNum].bestTime[i]), sceneNum, i);
                    }
                }
                else if (missions[i])
                    missions[i].Lock();
        }
    }

    public virtual void UnlockScene()
    {
        unlockObj.SetActive(true);
        lockObj.SetActive(false);
    }

    public virtual void ShowUnLockTargetInfo()
    {
        unlockTargetInfoObj.SetActive(true);
    }
}
