/*
 * Sets up a mission scene from the player's choices. Awake activates the route chosen by
 * PlayerInformation.sceneRouteNum, lights it, and spawns the selected plane prefab at the route's
 * transform. If the route has an intro animation, the plane stays hidden and input stays off until
 * the animation ends. The end comes either directly through a timed StopStartAnimation or through
 * the route's BlackWall, which calls back into StopStartAnimation. Start then shows the race UI
 * for race scenes, and GameOver and ResetScene forward to the active route.
 */
using UnityEngine; 
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class SceneManager : MonoBehaviour 
{


    public Path endPath;
    public Mission mission;  
    public WarPlane warPlane;
    public PlayingButtonTouch playingButtonTouch;

    public Route[] routes;
    public Route route;
    
    public GameObject f86_Prefab;
    public GameObject mig29_Prefab;
    public GameObject su35_Prefab;
    public GameObject f22_Prefab;
    public GameObject f18_Prefab;
    public GameObject wingsuitFlying_Prefab;

    /// <summary>
    /// Wraps StopStartAnimation as a Boo ICallable so that BlackWall can call it back when it
    /// finishes. The arguments are ignored and the return value is null.
    /// </summary>
    private class StopStartAnimationCallable : ICallable
    {
        private SceneManager owner;

        public StopStartAnimationCallable(SceneManager owner)
        {
            this.owner = owner;
        }

        public object Call(object[] args)
        {
            owner.StopStartAnimation();
            return null;
        }
    }

    public virtual void GameOver()
    {
        if (route.gameOverNeedOpenLight)
            route.gameOverNeedOpenLight.gameObject.SetActive(true);

        if (route.gameOverNeedCloseLight)
            route.gameOverNeedCloseLight.gameObject.SetActive(false);
    }

    // Use this for initialization
    public virtual void Awake()
    {
        // Only the chosen route is activated here, and the rest of the array keeps whatever active
        // state it already had.
        route = routes[PlayerInformation.sceneRouteNum]; 
        route.gameObject.SetActive(true);

        if (route.startAnimation)
        {
            route.startAnimation.ActiveStartAnimation();
        }

        route.InitializeSceneSkyBoxAndLight();
        
        endPath = route.endPath;   
        int usingWarPlaneNum = PlayerInformation.GetUsingWarplane();
        // Indexes 0 to 5 map to the six prefabs, each spawned at the route's position and
        // rotation. Where the intro has a matching plane model, that model is switched on too.
        switch (usingWarPlaneNum)
        {
            case 0:
                warPlane = (GameObject.Instantiate(f86_Prefab,route.transform.position,route.transform.rotation) as GameObject).GetComponent<WarPlane>();
                if (route.startAnimation && route.startAnimation.f86)
                    route.startAnimation.f86.SetActive(true); 
                break;
            case 1:
                warPlane = (GameObject.Instantiate(f18_Prefab,route.transform.position,route.transform.rotation) as GameObject).GetComponent<WarPlane>();
                if (route.startAnimation && route.startAnimation.f18)
                    route.startAnimation.f18.SetActive(true); 
                break;
            case 2:
                warPlane = (GameObject.Instantiate(mig29_Prefab,route.transform.position,route.transform.rotation) as GameObject).GetComponent<WarPlane>();
                if (route.startAnimation && route.startAnimation.mig29)
                    route.startAnimation.mig29.SetActive(true); 
                break;
            case 3:
                warPlane = (GameObject.Instantiate(su35_Prefab,route.transform.position,route.transform.rotation) as GameObject).GetComponent<WarPlane>();
                if (route.startAnimation && route.startAnimation.su35)
                    route.startAnimation.su35.SetActive(true); 
                break;
            case 4:
                warPlane = (GameObject.Instantiate(f22_Prefab,route.transform.position,route.transform.rotation) as GameObject).GetComponent<WarPlane>();
                if (route.startAnimation && route.startAnimation.f22)
                    route.startAnimation.f22.SetActive(true); 
                break;
            case 5:
                warPlane = (GameObject.Instantiate(wingsuitFlying_Prefab,route.transform.position,route.transform.rotation) as GameObject).GetComponent<WarPlane>();
                if (route.startAnimation && route.startAnimation.wingsuitflying)
                    route.startAnimation.wingsuitflying.SetActive(true); 
                break;

        }
        warPlane.endPath = endPath;
        if (route.startAnimation)
        {
            // The real plane stays hidden while the intro plays and reappears in
            // StopStartAnimation.
            warPlane.gameObject.SetActive(false);

            if (!route.startAnimation.blackWall)
                Invoke("StopStartAnimation", route.startAnimation.startAnimationLength);
            else
                Invoke("ActiveBlackWall", route.startAnimation.startAnimationLength);
        }
        else
            playingButtonTouch.enabled = true;
    }

    public virtual void ActiveBlackWall()
    {
        route.startAnimation.blackWall.ActiveBlackWall(new StopStartAnimationCallable(this));
    }

    public virtual void StopStartAnimation()
    {
        route.startAnimation.StopStartAnimation();
        warPlane.gameObject.SetActive(true);
        playingButtonTouch.enabled = true;
    }

    /// <summary>
    /// Start runs after Awake, so Mission.Awake has already loaded the race times that UpdateRace
    /// formats.
    /// </summary>
    public virtual void Start () 
    {
        int gameType = PlayerInformation.sceneType;
        if (gameType == 0)//競速
        {
            mission.raceRoot.SetActive(true);
            mission.UpdateRace();
        }
    }

    public virtual void ResetScene()
    {
        route.ResetScene();
    }
}
