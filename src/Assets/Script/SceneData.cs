/*
 * Loads saved progress for one scene from PlayerPrefs. The grades are held as one character per
 * mission and the best times in a float array.
 */
using UnityEngine;

using Boo.Lang.Runtime;

[System.Serializable]
public class SceneData    
{
    public SceneData() {}
    public string missionFinishGrade;
    public float[] bestTime;
    public virtual void LoadData(int scNum, int missionCount)
    {
        bestTime = new float[missionCount];
        InitializeString( scNum, missionCount );
    }
    /// <summary>
    /// The caller must have sized bestTime to at least missionCount, as LoadData does.
    /// </summary>
    public virtual void InitializeString(int scNum, int missionCount)
    {
        string defaultGrades = null;
        for( int i = 0 ; i < missionCount ; i ++ )
        {
            defaultGrades = RuntimeServices.op_Addition( defaultGrades , "0" );
        }
        missionFinishGrade = PlayerPrefs.GetString( RuntimeServices.op_Addition( "sceneData" , scNum ) , defaultGrades );
        for( int i = 0 ; i < missionCount ; i ++ )
        {
            // Example key: scene 2, mission 1 reads "sceneData1Speed2", falling back to 999.99
            // when unsaved.
            bestTime[i] = PlayerPrefs.GetFloat( RuntimeServices.op_Addition( RuntimeServices.op_Addition( RuntimeServices.op_Addition( "sceneData" , i ) , "Speed" ) , scNum ) , 999.99f );
        }
    }
}
