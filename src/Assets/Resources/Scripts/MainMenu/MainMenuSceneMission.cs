/*
 * Shows one mission slot on the map. Unlock opens it, sets its cup sprite from the grade and
 * writes the best-time label, and Lock shows the locked cover.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MainMenuSceneMission : MonoBehaviour
{
    public exSprite cupUI;

    public exSpriteFont bestTimeInfoUI;

    public GameObject openMission;

    public GameObject lockMission;

    public virtual void Unlock(int grade, string bestTimeText, int sceneNum, int sceneMissionNum)
    {
        openMission.SetActive(true);
        // Grades 1–3 each pick a different sprite from the cup's atlas and show the cup. Grade 0,
        // or any other value, leaves the cup as it is.
        switch (grade)
        {
            case 0:
                break;
            case 1:
                cupUI.gameObject.SetActive(true);
                cupUI.SetSprite(cupUI.atlas, 4, false);
                break;
            case 2:
                cupUI.gameObject.SetActive(true);
                cupUI.SetSprite(cupUI.atlas, 6, false);
                break;
            case 3:
                cupUI.gameObject.SetActive(true);
                cupUI.SetSprite(cupUI.atlas, 5, false);
                break;
        }

        // A stored best time of exactly 999.99 is shown as NONE. Any other value uses the
        // formatted text passed in.
        if (PlayerInformation.sceneDatas[sceneNum].bestTime[sceneMissionNum] == 999.99f) bestTimeInfoUI.text = "YOUR BEST : NONE";
        else bestTimeInfoUI.text = RuntimeServices.op_Addition("YOUR BEST : ", bestTimeText);
    }

    public virtual void Lock()
    {
        lockMission.SetActive(true);
    }
}
