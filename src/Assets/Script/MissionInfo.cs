/*
 * Holds medal thresholds and rewards for one mission in a serializable record. SetMission replaces
 * a static table of these records as a whole, and Mission.Awake indexes that table by mission
 * number.
 */
using UnityEngine;

using Boo.Lang.Runtime;


[System.Serializable]
public class SceneMissionInfo    
{
    public int raceTime_Gold;
    public int raceTime_Silver;
    public int raceTime_Copper;

    public int destroy_Gold;
    public int destroy_Silver;
    public int destroy_Copper;

    public int shootDown;

    //averageSpeed
    public int averageSpeed_Gold;
    public int averageSpeed_Silver;
    public int averageSpeed_Copper;

    //rewards
    public int rewards_Gold;
    public int rewards_Silver;
    public int rewards_Copper;
    public int rewards_None;

}
[System.Serializable]
public class MissionInfo : MonoBehaviour    
{
    public MissionInfo() {}

    public static void SetMission(SceneMissionInfo[] missions)
    {
        sceneMissionInfos = missions;
    }

    /// <summary>
    /// Being static and not serialized, the table is shared by every scene for the whole run and
    /// stays null until SetMission is called.
    /// </summary>
    [System.NonSerialized]
    public static SceneMissionInfo[] sceneMissionInfos;
}
