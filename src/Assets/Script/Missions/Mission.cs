/*
 * Tracks the medal grade of the current mission and drives its cup sprites and counters. Awake
 * copies the gold, silver and copper thresholds for PlayerInformation.missionNum out of
 * MissionInfo.sceneMissionInfos, so that table must be filled before this component wakes. Each
 * mission type has its own entry point, called from outside. UpdateRace starts a once-a-second
 * time check, and the shoot-down, destroy and average-speed updaters run once per event or speed
 * sample. Every path writes the shared cup_Grade, where 3 is the best and 0 is none, and picks
 * sprites through UpdateCup.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class Mission : MonoBehaviour
{
    public Timer timer;
    public int cup_Grade;
    public GameObject raceRoot;
    public exSpriteFont raceUI;
    public int time_Gold;
    public int time_Silver;
    public int time_Copper;
    public string timeFormat_Gold;
    public string timeFormat_Silver;
    public string timeFormat_Copper;
    public float nowTime;
    public exSprite raceTargetCupUI;
    public exSprite raceNowCupUI;
    public GameObject shootDownRoot;
    public exSpriteFont shootDownCountUI;
    public int enemyPlaneCount = 3;
    public int shootDownCount;
    public exSprite shootDownCupUI;
    public GameObject destroyRoot;
    public exSpriteFont destroyCountUI;
    public int destroyEnemyCount_Gold;
    public int destroyEnemyCount_Silver;
    public int destroyEnemyCount_Copper;
    [HideInInspector]
    public int destroyCount;
    public exSprite destroyCupUI;
    public GameObject averageSpeedRoot;
    public exSpriteFont averageSpeedTargetContent;
    public exSpriteFont averageSpeedContent;
    public exSpriteFont averageSpeedContent2;
    public int averageSpeed_Gold;
    public int averageSpeed_Silver;
    public int averageSpeed_Copper;
    public exSprite averageSpeedCupUI;
    public exSprite targetAverageSpeedCupUI;
    /// <summary>
    /// Both start at 600, so the speed readout begins at 600 and eases toward the first reported
    /// average.
    /// </summary>
    private float nowAverageSpeed = 600f;
    private float oldAverageSpeed = 600f;

    public virtual void Awake()
    {
        // The index is used without a bounds check, so it must be within the table that SetMission
        // stored.
        int missionNum = PlayerInformation.missionNum;
        
        time_Gold = MissionInfo.sceneMissionInfos[missionNum].raceTime_Gold;
        time_Silver = MissionInfo.sceneMissionInfos[missionNum].raceTime_Silver;
        time_Copper = MissionInfo.sceneMissionInfos[missionNum].raceTime_Copper;

        destroyEnemyCount_Gold = MissionInfo.sceneMissionInfos[missionNum].destroy_Gold;
        destroyEnemyCount_Silver = MissionInfo.sceneMissionInfos[missionNum].destroy_Silver;
        destroyEnemyCount_Copper = MissionInfo.sceneMissionInfos[missionNum].destroy_Copper;

        enemyPlaneCount = MissionInfo.sceneMissionInfos[missionNum].shootDown;

        averageSpeed_Gold = MissionInfo.sceneMissionInfos[missionNum].averageSpeed_Gold;
        averageSpeed_Silver = MissionInfo.sceneMissionInfos[missionNum].averageSpeed_Silver;
        averageSpeed_Copper = MissionInfo.sceneMissionInfos[missionNum].averageSpeed_Copper;
    }

    /// <summary>
    /// Starts at grade 3 with the gold time as the shown target, then rechecks elapsed time every
    /// second, beginning one second later.
    /// </summary>
    public virtual void UpdateRace()
    {
        timeFormat_Gold = TimeFormat.TimeFormatTo_mm_ss_ms(time_Gold);
        timeFormat_Silver = TimeFormat.TimeFormatTo_mm_ss_ms(time_Silver);
        timeFormat_Copper = TimeFormat.TimeFormatTo_mm_ss_ms(time_Copper);

        cup_Grade = 3;
        this.raceUI.text = this.timeFormat_Gold;
        InvokeRepeating("UpdateRace2", 1, 1);
    }

    public virtual void UpdateRace2()
    {
        this.nowTime = this.timer.GetTimeElapsed();
        // The checks run from worst to best, so the first exceeded limit decides the grade.
        // Example: with gold 60, silver 90 and copper 120, an elapsed time of 100 passes silver
        // but not copper, giving grade 1 with the copper time shown as the next target. While
        // still within gold, nothing changes.
        if (nowTime > this.time_Copper)
        {
            this.UpdateCup(4, this.raceTargetCupUI);
            this.UpdateCup(4, this.raceNowCupUI);
            // Past the copper limit the target text is left as it was, and the grade drops to 0.
            cup_Grade = 0;
        }
        else if (nowTime > this.time_Silver)
        {
            this.UpdateCup(3, this.raceTargetCupUI);
            this.UpdateCup(3, this.raceNowCupUI);
            this.raceUI.text = this.timeFormat_Copper;
            cup_Grade = 1;
        }
        else if (nowTime > this.time_Gold)
        {
            this.UpdateCup(2, this.raceTargetCupUI);
            this.UpdateCup(2, this.raceNowCupUI);
            this.raceUI.text = this.timeFormat_Silver;
            cup_Grade = 2;
        }
    }

    /// <summary>
    /// Grades by how many planes are still left. Example: with enemyPlaneCount 3, the first kill
    /// gives grade 1, the second gives 2 and the third gives 3. Counts further below the total, or
    /// past it, leave the grade unchanged.
    /// </summary>
    public virtual void UpdateShootDownCount()
    {
        this.shootDownCount++;
        this.shootDownCountUI.text = shootDownCount + "/" + enemyPlaneCount;

        if (this.shootDownCount == this.enemyPlaneCount)
        {
            this.UpdateCup(1, this.shootDownCupUI);
            cup_Grade = 3;
        }
        else if (this.shootDownCount == this.enemyPlaneCount - 1)
        {
            this.UpdateCup(2, this.shootDownCupUI);
            cup_Grade = 2;
        }
        else if (this.shootDownCount == this.enemyPlaneCount - 2)
        {
            this.UpdateCup(3, this.shootDownCupUI);
            cup_Grade = 1;
        }
    }

    /// <summary>
    /// The display always shows progress against the gold count. The grade only changes when the
    /// count lands exactly on a threshold. Example: with copper 5, silver 8 and gold 10, grade 1 is
    /// set at 5 and kept through 6 and 7. When thresholds are equal, the gold branch wins.
    /// </summary>
    public virtual void UpdateDestroyCount()
    {
        this.destroyCount++;
        this.destroyCountUI.text = destroyCount + "/" + destroyEnemyCount_Gold;

        if (this.destroyCount == this.destroyEnemyCount_Gold)
        {
            this.UpdateCup(1, this.destroyCupUI);
            cup_Grade = 3;
        }
        else if (this.destroyCount == this.destroyEnemyCount_Silver)
        {
            this.UpdateCup(2, this.destroyCupUI);
            cup_Grade = 2;
        }
        else if (this.destroyCount == this.destroyEnemyCount_Copper)
        {
            this.UpdateCup(3, this.destroyCupUI);
            cup_Grade = 1;
        }
    }

    /// <summary>
    /// Each call stores the new average and resets the grade. It then re-ranks the average against
    /// the thresholds with &gt;= and, below gold, points the target cup and text at the next tier
    /// up.
    /// </summary>
    public virtual void UpdateAverageSpeed(float nowAS)
    {
        nowAverageSpeed = nowAS;
        cup_Grade = 0;
        // The guard keeps repeated calls from stacking several smoothing loops.
        if (!IsInvoking("UpdateAverageSpeed2"))
            InvokeRepeating("UpdateAverageSpeed2", 0.03f, 0.03f);

        if (nowAverageSpeed >= this.averageSpeed_Gold)
        {
            this.UpdateCup(1, this.averageSpeedCupUI);
            cup_Grade = 3;
        }
        else if (nowAverageSpeed >= this.averageSpeed_Silver)
        {
            this.UpdateCup(2, this.averageSpeedCupUI);
            this.UpdateCup(1, this.targetAverageSpeedCupUI);
            cup_Grade = 2;
            this.averageSpeedTargetContent.text = averageSpeed_Gold + " KPH";
        }
        else if (nowAverageSpeed >= this.averageSpeed_Copper)
        {
            this.UpdateCup(3, this.averageSpeedCupUI);
            this.UpdateCup(2, this.targetAverageSpeedCupUI);
            cup_Grade = 1;
            this.averageSpeedTargetContent.text = averageSpeed_Silver + " KPH";
        }
        else if (nowAverageSpeed < this.averageSpeed_Copper)
        {
            this.UpdateCup(4, this.averageSpeedCupUI);
            this.UpdateCup(3, this.targetAverageSpeedCupUI);
            cup_Grade = 0;
            this.averageSpeedTargetContent.text = averageSpeed_Copper + " KPH";
        }
    }

    /// <summary>
    /// Runs every 0.03 seconds and moves the shown value a fraction of the way toward the stored
    /// average. Example: shown 600, target 400, deltaTime 0.02, so t is 0.1 and the new shown value
    /// is 580.
    /// </summary>
    public virtual void UpdateAverageSpeed2()
    {
        this.oldAverageSpeed = Mathf.Lerp(this.oldAverageSpeed, this.nowAverageSpeed, Time.deltaTime * 5);
        averageSpeedContent.text = this.oldAverageSpeed.ToString("f0");
        // Keeps only the last two characters of the two-decimal text, which are its decimal
        // digits. Example: 123.45 shows "123" here and "45" on the first readout.
        averageSpeedContent2.text = this.oldAverageSpeed.ToString("f2").Remove(0, this.oldAverageSpeed.ToString("f2").Length - 2);
    }

    /// <summary>
    /// Levels 1 to 4 run from the top tier down to the failed state used when a threshold is
    /// missed. Each selects an index in the sprite's own atlas, and any other level leaves the
    /// sprite unchanged.
    /// </summary>
    public virtual void UpdateCup(int lv, exSprite cupUI)
    {
        switch (lv)
        {
            case 1:
                cupUI.SetSprite(cupUI.atlas, 11, false); //gold
                break;
            case 2:
                cupUI.SetSprite(cupUI.atlas, 13, false);
                break;
            case 3:
                cupUI.SetSprite(cupUI.atlas, 10, false);
                break;
            case 4:
                cupUI.SetSprite(cupUI.atlas, 12, false); //cancel
                break;
        }
    }
}
