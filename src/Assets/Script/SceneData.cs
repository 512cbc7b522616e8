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
        string loadKey = ( RuntimeServices.op_Addition("sceneData", scNum) as string );
        bestTime = new float[missionCount];
        InitializeString( scNum, missionCount );
    }
    public virtual void InitializeString(int scNum, int missionCount)
    {
        string str1 = null;
        for( int i = 0 ; i < missionCount ; i ++ )
        {
            str1 = ( RuntimeServices.op_Addition( str1 , "0" ) as string );
        }
        missionFinishGrade = PlayerPrefs.GetString( ( RuntimeServices.op_Addition( "sceneData" , scNum ) as string ) , str1 );
        for( int i = 0 ; i < missionCount ; i ++ )
        {
            bestTime[i] = PlayerPrefs.GetFloat( ( RuntimeServices.op_Addition( ( RuntimeServices.op_Addition( ( RuntimeServices.op_Addition( "sceneData" , i ) as string ) , "Speed" ) as string ) , scNum ) as string ) , 999.99f );
        }
    }
}
