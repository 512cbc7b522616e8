/*
 * Scores a mission run. GameStart records the player, starts the timer, and sets up repeating
 * distance-progress updates, plus speed sampling when sceneType is 3. Kill and sample events are
 * forwarded to Mission, which keeps the grade. PlayerBeDestroy and PlayerRevive stop and restart
 * the repeating updates. GameOver stops the timer and loops, waits a frame, and then ShowResult
 * builds the result text and saves the grade and time through PlayerInformation.
 */
using UnityEngine; 
using System.Collections;
using UnityScript.Lang;

using Boo.Lang.Runtime;

using System.Collections.Generic;

[System.Serializable]
public class GameScore : MonoBehaviour 
{
    public SceneManager sceneManager;
 	private WarPlane player;
 	public int sceneType;
 	public float sceneDistance;
    public Timer timer;
    public Mission mission;
    public SceneCompletion sceneCompletion;

    public Transform endPoint;
    public float maxDistance;
    public float nowDistance;
 	private float timeElapsed;
 	private string timeElapsedToString;
 	private int destroyEnemyCount;
 	private Array averageSpeeds = new Array();
 	private float averageSpeed;
 	
    public int missionFinishGrade;
 	public string missionName;
 	public string missionResult;

    private bool isDestroyBoss = false;

 	public virtual void Awake()
 	{
 		Initialize();
 	}
 	
    public virtual void Initialize()
    {	
    	//report sceneType to score contoller
    	sceneType = PlayerInformation.sceneType;
    }

    public virtual void GameStart( WarPlane warplane )
    {
    	//report player plane to score contoller
    	player = warplane;

    	//report time elapsed to score contoller
    	timer.StartTimer();

    	
    	//average speed
    	if (  sceneType == 3  )
    		InvokeRepeating( "SetAverageSpeed",0,1 );
        InvokeRepeating("ProgressOfDistance", 0, 1);

        endPoint = sceneManager.route.endPoint;
        // The start-to-end distance becomes the full length of the completion bar.
        maxDistance = Vector3.Distance(endPoint.position, player.transform.position);


    }

    public virtual IEnumerator GameOver()
    {
        

        //report time elapsed to score contoller
        if (sceneType == 4)
        {
            float now_y;
            Vector3 euler;
            now_y = player.transform.eulerAngles.y;
            euler = endPoint.eulerAngles;
            euler.y = now_y;
            endPoint.eulerAngles = euler;
            endPoint.position = player.transform.position;
        }
        timer.StopTimer();

        //average speed
        CancelInvoke("SetAverageSpeed");
        CancelInvoke("ProgressOfDistance");
        
        // Waits one frame before building the result.
        yield return null;
        //show missionFinishGrade score, missionName, missionResult
        ShowResult();
    }

    public virtual void PlayerBeDestroy()
    {
        CancelInvoke("SetAverageSpeed");
        CancelInvoke("ProgressOfDistance");
    }

    /// <summary>
    /// Restarts the loops that PlayerBeDestroy cancelled, then resets the route.
    /// </summary>
    public virtual void PlayerRevive()
    {
        if (sceneType == 3)//average speed
            InvokeRepeating("SetAverageSpeed", 0, 1);
        InvokeRepeating("ProgressOfDistance", 0, 1);
        sceneManager.ResetScene();
    }

    public virtual void SetTimeElapsed( string t, float f )
    {
        this.timeElapsed = f;
        this.timeElapsedToString = t;
    }
    public virtual string GetTimeElapsedToString()
    {
        return this.timeElapsedToString;
    }
    public virtual float GetTimeElapsed()
    {
        return this.timeElapsed;
    }
    /// <summary>
    /// The stored total grows by count, but the mission counter advances by one per call whatever
    /// count is.
    /// </summary>
    public virtual void SetDestroyEnemyCount( int count )
    {
        this.destroyEnemyCount += count;
        this.mission.UpdateDestroyCount();
    }
    public virtual void ShootDownEnemyPlane()
    {
        this.mission.UpdateShootDownCount();
    }
    public virtual int GetDestroyEnemyCount()
    {
        return this.destroyEnemyCount;
    }
    /// <summary>
    /// Runs once a second in average-speed scenes. It appends the current speed and pushes the new
    /// running average to Mission.
    /// </summary>
    public virtual void SetAverageSpeed()
    {
        this.averageSpeeds.Add( this.player.warplaneControler.speed );
        
        UpdateMissionAverageSpeed();
    }
    /// <summary>
    /// Sums the samples unboxed as integers and divides by their number. Example: 300, 400 and 500
    /// give 400. With no samples the float division yields NaN.
    /// </summary>
    public virtual float GetAverageSpeed()
    {
        float allSpeed = 0;
        foreach ( object humanSpeed in this.averageSpeeds )
        {
            allSpeed += RuntimeServices.UnboxInt32( humanSpeed );
        }
        allSpeed = UnityBuiltins.parseFloat(allSpeed) / this.averageSpeeds.length;
        return allSpeed;
    }

    public virtual void DestroyBoss()
    {
        isDestroyBoss = true;
    }

    /// <summary>
    /// Returns 3 or 0, on the same scale as cup_Grade.
    /// </summary>
    public virtual int IsDestroyBoss()
    {
        if (isDestroyBoss)
            return 3;
        else
            return 0;
    }

    //completion
    public virtual void ProgressOfDistance()
    {
        // Passes the full distance and the current remaining distance so the completion bar can
        // show progress.
        sceneCompletion.UpdateCompletionBar(this.maxDistance, Vector3.Distance(this.endPoint.position, player.transform.position));
    }

    public virtual void ResetProgressOfDistance()
    {
        sceneCompletion.SetCompletionBar(Vector3.Distance(this.endPoint.position, player.transform.position));

    }
    public virtual void UpdateMissionAverageSpeed()
    {
        mission.UpdateAverageSpeed(GetAverageSpeed());
    }





	/// <summary>
	/// Takes the grade kept by Mission, sets the label and result for the scene type, and saves the
	/// grade with the elapsed time. Example: in sceneType 3 with samples averaging 400, the result
	/// reads "400KPH".
	/// </summary>
	public virtual void ShowResult()
	{

        missionFinishGrade = mission.cup_Grade;
        switch (this.sceneType)
        {
            case 0://race
        		this.missionName = "TIME : ";
        		this.missionResult = this.timeElapsedToString;
                break;
            case 1://destroy
                this.missionName = "DESTROYED : ";
                this.missionResult = mission.destroyCountUI.text;
                break;
            case 2://shootDown
                this.missionName = "DESTROYED : ";
                this.missionResult = mission.shootDownCountUI.text;
                break;
            case 3://averageSpeed
        		this.averageSpeed = this.GetAverageSpeed();
        		this.missionName = "AVG SPD : ";
        		this.missionResult = this.averageSpeed.ToString("f0") + "KPH";
                break;
            case 4://destroy boss
                // Boss scenes grade only on whether the boss fell, and leave the name and result
                // text unchanged.
                this.missionFinishGrade = IsDestroyBoss();
                break;
        }
        PlayerInformation.SaveSceneData(missionFinishGrade, timeElapsed);
	}
	

}
