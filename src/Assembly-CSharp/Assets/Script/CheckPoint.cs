/*
 * Manages a course checkpoint and its floating text label. In Story or LOOP scenes, Start places a
 * mini marker under the CheckPoints object at an X between -10 and 0, scaled to the remaining
 * distance. Evade and Combat scenes hide the label and block height tracking. Once visible, the
 * label's height follows the player. After TurnGreen, its alpha tracks the current squared
 * distance over the squared distance at TurnGreen, and the label is switched off once that ratio
 * reaches 1.1.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable()]
public class CheckPoint : MonoBehaviour
{
    public bool isEndPoint = false;
    public int checkPointInitialSpeed;
    public exSpriteFont checkPointInfo;
    public GameObject miniCheckPoint_Prefab;
    Transform checkPointsFather;
    Transform startPoint;
    Transform endPoint;
    MiniCheckPointState miniCheckPoint;

    public Transform player;
    float distanceRatio;
    int distance;
    bool stop;

    public CheckPoint()
    {
        checkPointInitialSpeed = 600;
    }

	#region 第1个生命周期--- 其他物体已经初始化完成
	// Use this for initialization
	public void Start()
    {
        checkPointInitialSpeed = 200;
        // The player transform comes from the SceneManager on the UICamera-tagged object, and the
        // other methods rely on it, so Start must run before them.
        player = GameObject.FindWithTag("UICamera").GetComponent<SceneManager>().warPlane.transform;

        if (!isEndPoint)
        {
            if (PlayerInformation.sceneType == (int)UtilityScript.SceneType.Story
                || PlayerInformation.sceneType == (int)UtilityScript.SceneType.LOOP)
            {
                checkPointsFather = GameObject.FindWithTag("CheckPoints").transform;
                startPoint = GameObject.FindWithTag("StartPoint").transform;
                endPoint = GameObject.FindWithTag("EndPoint").transform;
                // The label renders through the warplane's follow camera.
                checkPointInfo.renderCamera = player.GetComponent<WarPlane>().cameraControl.cam;

                miniCheckPoint = (Instantiate(miniCheckPoint_Prefab) as GameObject).GetComponent<MiniCheckPointState>();
                miniCheckPoint.transform.parent = checkPointsFather;
                float totalDistance = Vector3.Distance(startPoint.position, endPoint.position);
                float remainingDistance = Vector3.Distance(transform.position, endPoint.position);
                // Marker X = 10/total*remaining - 10, clamped to [-10,0]. For total 1000 and
                // remaining 250 that gives -7.5; a point near the start sits near 0 and one at the
                // end at -10.
                miniCheckPoint.transform.localPosition = new Vector3(Mathf.Clamp(10 / totalDistance * remainingDistance - 10, -10, 0), 0, 0);
            }
            else if (PlayerInformation.sceneType == (int)UtilityScript.SceneType.Evade
                || (PlayerInformation.sceneType == (int)UtilityScript.SceneType.Combat))
            {
                // stop keeps OnBecameVisible from starting the height tracking.
                stop = true;
                checkPointInfo.enabled = false;
            }
        }
    }
    #endregion
    #region 第2个生命周期--- 第一次出现在摄像机的远平面与近平面之间
    /// <summary>
    /// Unity calls this when a camera begins rendering the object. The IsInvoking check avoids
    /// stacking a second repeating invoke when the object becomes visible again.
    /// </summary>
    public void OnBecameVisible()
    {
        if (!stop && !IsInvoking("UpdateCheckPointInfoHeight"))
            InvokeRepeating("UpdateCheckPointInfoHeight", 0.02f, 0.02f);
    }
	#endregion
	#region 第3个生命周期--- 每帧调用
	public void UpdateCheckPointInfoHeight()
    {
        // Eases toward 5 units above the player's height. deltaTime is read inside a 0.02 s
        // invoke, so the step depends on frame time, not on the invoke interval.
        float y = Mathf.Lerp(transform.position.y, player.position.y + 5, Time.deltaTime * 10);
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }

    public void CheckPointInfoTransparency()
    {
        // Squared distance truncated to int avoids a square root, and matches the measure
        // TurnGreen used for distanceRatio.
        distance = (int)(transform.position - player.position).sqrMagnitude;

        // The ratio is 1 at TurnGreen. An initial squared distance of 400 and a current one of 200
        // give alpha 0.5 and outline alpha 0.05. At 1.1 or above, the label is switched off and
        // both invokes end.
        if (distanceRatio * distance < 1.1f)
        {
            Color botColor = checkPointInfo.botColor;
            botColor.a = distanceRatio * distance;
            checkPointInfo.botColor = botColor;

            Color topColor = checkPointInfo.topColor;
            topColor.a = distanceRatio * distance;
            checkPointInfo.topColor = topColor;

            Color outlineColor = checkPointInfo.outlineColor;
            outlineColor.a = distanceRatio * 0.1f * distance;
            checkPointInfo.outlineColor = outlineColor;
        }
        else
        {
            CancelInvoke("UpdateCheckPointInfoHeight");
            CancelInvoke("CheckPointInfoTransparency");
            checkPointInfo.enabled = false;
        }
    }

    public void TurnGreen()
    {
        // Only Story and LOOP scenes react, and the end point has no mini marker to convert.
        if (PlayerInformation.sceneType == (int)UtilityScript.SceneType.Story
            || PlayerInformation.sceneType == (int)UtilityScript.SceneType.LOOP)
        {
            if (!isEndPoint)
                miniCheckPoint.Convert();
            distance = (int)(transform.position - player.position).sqrMagnitude;
            // A squared distance below 1 truncates to 0 and makes the ratio infinite; the first
            // transparency check then fails its < 1.1 test and hides the label.
            distanceRatio = 1 / UnityBuiltins.parseFloat(distance);
            InvokeRepeating("CheckPointInfoTransparency", 0.03f, 0.03f);
        }
    }
	#endregion
}
