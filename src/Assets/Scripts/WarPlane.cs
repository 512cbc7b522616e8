/*
 * Central control for a plane, player or enemy. Awake gathers shared score and UI components from
 * the object tagged UICamera, and for the player also sets up touch input and the missile count.
 * Destruction either removes and scores an enemy, or hides the player, detaches its camera and
 * lets blackWall call WarplaneReset, which restores the plane at checkPoint. GameOver stops
 * effects, input and physics, then may hand the plane to AIDrive, which flies endPath with iTween
 * while UpdateAngle and LateUpdate bank the model. Until then LateUpdate samples RayCheckWall,
 * which destroys the plane when no Wall lies below it.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class WarPlane : MonoBehaviour {	//飛機的中樞控制
	
	public bool isPlayer = false;
	
	//-----------------------------------------------------------------
	//這是field群
	public WarplaneProperty warplaneProperty;
	
    public WarplaneAudio warplaneAudio;
	
	public WarplaneProjector warplaneProjector;		//飛機的投影機相關
														//就是那個會變大小的圈圈
	public Transform hitPoint;	//命中要害時的部分(飛機的哪個部份)，對這個座標打的話才會減最大血量，其他部分都扣最小血量
    public Transform uavFollowPoint;
    
    public Transform missileHitPoint;
    
    public GameObject explosion_Prefab;		//爆炸prefab
	/// <summary>
	/// Set by WarplaneBeDestroy and both GameOver overloads, and cleared only by WarplaneReset.
	/// </summary>
	[HideInInspector]
	public bool beDestroy = false;			//是否已被摧毀
	
	//-----------------------------------------------------------------
	//飛機有幾個功能(AI, 控制器)可以啟動，但每次只能啟動一個
	public WarplaneControler warplaneControler;					//飛機玩家控制用
	public WarplaneTouchControler warplaneTouchControler;			//觸控用的
	
	public WarplaneEffectControler warplaneEffectControler;		//飛機特效控制
	
    public RadarSystem radarSystem;
    public UIManager uiManager;										//設定管理UI
    public PlayingButtonTouch playingButtonTouch;
    
    public CameraControl cameraControl;							//Camera控制
    
    public GameScore gameScore;
    
    [HideInInspector]
    public Transform checkPoint;
    /// <summary>
    /// Speed given on revive, where 0 falls back to 600.
    /// </summary>
    public int checkPointInitialSpeed;
    private Transform miniPlayerWarplane;
    
    public GameObject miniCheckPoint_Prefab;
    
    public FrictionCollider[] frictionColliders;
    public GameObject warplaneColliders;
    public BlackWall blackWall;
    
	//-----------------------------------------------------------------
	//敵人才有的
	public WarplaneControler_AI warplaneControler_AI;
	public WarplaneControler_PathAI warplaneControler_PathAI;
	
	public TargetLock targetLock;
	
	//---------------------------------
	
    [HideInInspector]
    public bool isStart = false;                // 判斷遊戲開始了沒，拿來做 warplane自動操作的旗標
    public Transform warplaneObj;

    // 下面 3個函數以及變數 是用來 從 mission2 走到出來的
    private Vector3 newPosition;
    private Vector3 oldPosition;
    private Vector3 newDirection;
    private Vector3 oldDirection;
    private float angle;
    public Path endPath;
    private bool end = false;
    
    /// <summary>
    /// Turned on for the player in Awake unless sceneType is 4, and turned off on destruction or
    /// GameOver, so RayCheckWall runs only while the player flies.
    /// </summary>
    bool rayCheckWallSwitch;
    Ray ray;
    RaycastHit[] hits;
    public LayerMask layer;
    
    public void  Awake (){
		//首先找出主要3個腳本共用的
		GameObject uiCamera = GameObject.FindWithTag("UICamera");
		gameScore = uiCamera.GetComponent<GameScore>();
        
        if(isPlayer)
        {
            //因為玩家是初期關卡，所以要特別調高bloom值強化感受
            cameraControl.GetComponentInChildren<BloomAndLensFlares>().bloomThreshhold = 0.27f;
        
            uiManager = uiCamera.GetComponent<UIManager>();
            // Reads warplaneControler, so that reference must already be assigned when Awake runs.
            uiManager.SetMissileCount( warplaneControler.missileLaunchers.Length );
            
            playingButtonTouch = uiCamera.GetComponent<PlayingButtonTouch>();
            
            warplaneTouchControler = uiCamera.GetComponent<WarplaneTouchControler>();
            
            miniPlayerWarplane = uiManager.miniPlayerWarplane;
            
            uiCamera.GetComponent<PlayingButtonTouch>().Initialize(warplaneControler);
        
            if (PlayerInformation.sceneType != 4)
                rayCheckWallSwitch = true;
        
            System.GC.Collect();
        }
        
    }
    
	public void  Start (){
		ChooseControler ();
	}
	
	public void  ChooseControler (){
		//如果是玩家飛機的話就依照PlayerInformation設定使用哪種控制方式
		if(PlayerInformation.isTouchControl)
			playingButtonTouch.ChooseTouchControler();
		else
			playingButtonTouch.ChooseGravityControler();
	}
	
	//飛機本體被摧毀
	public void  WarplaneBeDestroy (){
        beDestroy = true;
        rayCheckWallSwitch = false;
        
        //爆炸
        Instantiate(explosion_Prefab, transform.position, transform.rotation);
		
		
		if(isPlayer)
		{
			//目前想說是 player, enemy靜態摩擦不同，所以在warplaneProperty與WarPlane中分開處理，
			//兩個腳本對同一個對象操作我感覺不太好易讀性一定會差很多。
			warplaneEffectControler.speedUpEffectTrailRoot.gameObject.SetActive(false);
            
            if(frictionColliders != null)
                foreach(FrictionCollider item in frictionColliders)
                    item.Stop();
            
            cameraControl.enabled = false;
            // Unparenting keeps the camera alive when the plane's GameObject is deactivated a few
            // lines below.
            cameraControl.transform.parent = null;
            
            
            gameObject.SetActive(false);
            warplaneProjector.gameObject.SetActive(false);
            
            radarSystem.Reset();
            
            gameScore.PlayerBeDestroy();
            
            System.GC.Collect();
            
            // WarplaneReset is handed to blackWall as a callback, and the player is revived when
            // blackWall invokes it.
            blackWall.ActiveBlackWall( new CompilerGenerated.di(WarplaneReset) );
		}
		else{
			gameScore.ShootDownEnemyPlane();
			// Enemies are removed outright and never reach WarplaneReset.
			Destroy(gameObject);
		}
	}
	
	//飛機的復活
	public void  WarplaneReset (){
		beDestroy = false;
		
        
		if(isPlayer){
            
			//飛機特效恢復
			warplaneEffectControler.speedUpEffectTrailRoot.gameObject.SetActive(true);
            Vector3 trailEulerAngles = warplaneEffectControler.speedUpEffectTrailRoot.localEulerAngles;
            trailEulerAngles.z = 0;
            warplaneEffectControler.speedUpEffectTrailRoot.localEulerAngles = trailEulerAngles;
			
			warplaneProperty.ResetHp();
			
			// Clearing both velocities keeps the revived plane from carrying the motion it had
			// when destroyed.
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.velocity = Vector3.zero;
			warplaneControler.SetCorrectionY();
            
            cameraControl.enabled = true;
            cameraControl.transform.parent = transform;
            
			gameObject.SetActive(true);
			warplaneProjector.gameObject.SetActive(true);
            
            // With checkPointInitialSpeed left at 0 the revive speed is 600; a value of 400 would
            // be used as is.
            if(checkPointInitialSpeed == 0)
                warplaneControler.speed = 600;
            else
                warplaneControler.speed = checkPointInitialSpeed;
            
            gameScore.PlayerRevive();
			
            transform.position = checkPoint.position;
			transform.eulerAngles = checkPoint.eulerAngles;
            
            gameScore.ResetProgressOfDistance();
            
            // When sceneType is 4, a revive ends the game instead: the camera closes up on the
            // Boss-tagged object and isDie skips AIDrive. Other scenes resume the wall check.
            if(PlayerInformation.sceneType == 4)
                StartCoroutine( GameOver( GameObject.FindWithTag("Boss").transform, true));
            else
            rayCheckWallSwitch = true;
		}
		
		
	}
	
	//GameOver
	//  停止  warplaneEffectControler.speedUpEffectTrailRoot.gameObject.SetActive(false);
	//  Stop  FrictionCollider
	//  某些計分動作
	//  playingUIs 關閉
	//  cameraControl 拉近
	//  warplaneControler 關閉
	//  warplaneControler.Reset
	//  radarSystem 關閉
    public void GameStart ()
    {
        gameScore.GameStart(this);
    }
    
	public IEnumerator GameOver (){
        rayCheckWallSwitch = false;
        
        warplaneEffectControler.speedUpEffectTrailRoot.gameObject.SetActive(false);
        
        if(frictionColliders != null)
            foreach(FrictionCollider item in frictionColliders)
                item.Stop();
        
        
        StartCoroutine( gameScore.GameOver() );
        //要快 0.25秒做，否則有機率讓下次才能開始的奇怪

        gameScore.sceneManager.GameOver();

        beDestroy = true;
        
        uiManager.playingUIs.SetActive(false);
        cameraControl.CloseUp();
        
        
        warplaneControler.enabled = false;
        warplaneControler.Reset();
        
        radarSystem.transform.parent.gameObject.SetActive(false);
        
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        // With input and physics stopped, the plane now follows endPath on its own.
        AIDrive();

        warplaneColliders.SetActive(false);

        // 這兩個yield 會讓系統多跑動兩幀，讓飛機在 game 暫停(有機率的關係要多一幀)的情況下，短暫的行走
        yield return null;
        yield return null;

        // The game-over UI starts only after those two frames, using the mission name, result and
        // grade held by gameScore.
        StartCoroutine( uiManager.gameOverUIManager.StartGameoverUIs(gameScore.missionName, gameScore.missionResult, gameScore.missionFinishGrade, PlayerInformation.sceneNum) );
        

    }
    
    /// <summary>
    /// Same sequence as GameOver(), but the camera closes up on closeUpTarget, and when isDie is
    /// true the plane stays put instead of following endPath.
    /// </summary>
    public IEnumerator GameOver (Transform closeUpTarget, bool isDie){
        
        warplaneEffectControler.speedUpEffectTrailRoot.gameObject.SetActive(false);
        
        if(frictionColliders != null)
            foreach(FrictionCollider item in frictionColliders)
                item.Stop();
        
        
        StartCoroutine( gameScore.GameOver() );
        //要快 0.25秒做，否則有機率讓下次才能開始的奇怪

        gameScore.sceneManager.GameOver();

        beDestroy = true;
        
        uiManager.playingUIs.SetActive(false);
        cameraControl.CloseUp(closeUpTarget);
        
        
        warplaneControler.enabled = false;
        warplaneControler.Reset();
        
        radarSystem.transform.parent.gameObject.SetActive(false);
        
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        if(!isDie)
            AIDrive();

        warplaneColliders.SetActive(false);
        
        // 這兩個yield 會讓系統多跑動兩幀，讓飛機在 game 暫停(有機率的關係要多一幀)的情況下，短暫的行走
        yield return null;
        yield return null;


        StartCoroutine( uiManager.gameOverUIManager.StartGameoverUIs(gameScore.missionName, gameScore.missionResult, gameScore.missionFinishGrade, PlayerInformation.sceneNum) );
    }

    public void AIDrive ()
    {
        // Setting end switches LateUpdate from the wall check to banking the model.
        end = true;

        // iTween 跑 endPath
        newPosition = this.transform.position;
        oldPosition = newPosition;
        
        // Heading is sampled every 0.5 s, starting after 0.03 s.
        InvokeRepeating("UpdateAngle", 0.03f, 0.5f);
        
        Hashtable hash = new Hashtable();
        hash.Add("path", endPath.pathNode);
        hash.Add("easeType", iTween.EaseType.linear);
        // iTween moves at speed/3.6, so a speed of 600 gives about 166.7.
        hash.Add("speed", warplaneControler.speed/3.6f);
        hash.Add("movetopath", true);
        hash.Add("orienttopath", true);
        hash.Add("lookahead", 0.01f);
        
        iTween.MoveTo(gameObject, hash);
    }

    public void UpdateAngle()
    {
        newPosition = this.transform.position;
        
        // The heading is the XZ displacement since the last sample, so height changes do not count
        // as turning.
        newDirection = new Vector2(newPosition.x, newPosition.z) - new Vector2(oldPosition.x, oldPosition.z);    //vector2
        // Vector2.Angle gives 0 to 180 with no sign. The next lines zero an exact 90 and work out
        // which side the turn is on.
        angle = Vector2.Angle(newDirection, oldDirection);
        angle = (angle != 90) ? angle : 0;
        
        // The sign comes from the side of the plane the previous sample lies on: a positive local
        // x negates the angle.
        if(transform.InverseTransformPoint(oldPosition).x > 0)  // true右轉
            angle = angle * -1;

        oldPosition = newPosition;
        oldDirection = newDirection;
    }

    public void LateUpdate()
    {
        if(end)
        {
            Vector3 objEulerAngles = warplaneObj.localEulerAngles;
            // Roll eases toward twice the turn angle at a rate of deltaTime*2. For example, a 15
            // degree turn targets 30 degrees of roll, and LerpAngle takes the short way across
            // 0/360.
            objEulerAngles.z = Mathf.LerpAngle(warplaneObj.localEulerAngles.z, angle*2, Time.deltaTime*2);
            warplaneObj.localEulerAngles = objEulerAngles;
        }
        else
        {
            if (rayCheckWallSwitch)
                RayCheckWall();
        }
    }
    
    public void GC(){
        System.GC.Collect();
    }

    public void RayCheckWall()
    {
        // The check runs only on frames 10, 20, 30 and so on, one frame in ten.
        if (Time.frameCount % 10 == 0)
        {
            bool raycast;

            raycast = false;
            ray = new Ray(transform.position, -transform.up);
            // Casts 1000 units along the plane's local down axis, against the layers in layer
            // only.
            hits = Physics.RaycastAll(ray, 1000, layer);

            foreach(RaycastHit hit in hits)
            {
                if(hit.collider.CompareTag("Wall"))
                {
                    raycast = true;
                    break;
                }
            }

            // A plane with no Wall-tagged collider under it within that range is destroyed, which
            // for the player starts the revive cycle.
            if(!raycast)
                WarplaneBeDestroy();
        }
    }
}
