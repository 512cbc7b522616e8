/*
 * Works the same way as TargetLock, but with four differences. It takes Camera.main in Awake. It
 * uses the topmost parent of that camera's transform as the player. It uses a fixed yellow
 * threshold of 700. It stays under its parent. LateUpdate still switches only between green and
 * yellow, so red holds until TurnGreen, TurnYellow or Reset runs.
 */
using UnityEngine;

[System.Serializable]
public class TargetLock_Boss : MonoBehaviour
{
    public Transform objRoot;
    Camera cam;
    Transform player;
    Vector3 screenPos;

    public exSprite targetLockUI;
    public exSpriteFont distanceUI;
    public Transform hpNode;
    public exSprite hpUI;

    public float distance;

    public int lockSTATE = 0;//0 green // 1 yellow // 2 red

    public void Awake()
    {
        cam = Camera.main;
        player = cam.transform.root;
        TurnGreen();
    }

    public void Reset()
    {
        TurnGreen();
    }

    public void LateUpdate()
    {

        screenPos = cam.WorldToScreenPoint(objRoot.position);

        transform.position = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 300));


        distance = Vector3.Distance(objRoot.position, player.position);
        distanceUI.text = distance.ToString("f0");
        if (lockSTATE == 0)
        {
            if (distance <= 700) TurnYellow();
        }
        else if (lockSTATE == 1)
        {
            if (distance > 700) TurnGreen();
        }

        transform.LookAt(cam.transform);
    }

    public void TurnRed()
    {
        lockSTATE = 2;
        targetLockUI.color = new Color(1, 0, 0, 0.5f);
        distanceUI.topColor = new Color(1, 0, 0, 0.5f);
        distanceUI.botColor = new Color(1, 0, 0, 0.5f);
    }

    public void TurnYellow()
    {
        lockSTATE = 1;
        targetLockUI.color = new Color(1, 1, 0, 0.5f);
        distanceUI.topColor = new Color(1, 1, 0, 0.5f);
        distanceUI.botColor = new Color(1, 1, 0, 0.5f);
    }

    public void TurnGreen()
    {
        lockSTATE = 0;
        targetLockUI.color = new Color(0, 1, 0, 0.5f);
        distanceUI.topColor = new Color(0, 1, 0, 0.5f);
        distanceUI.botColor = new Color(0, 1, 0, 0.5f);
    }

    public void UpdateHp(int maxHp, int hp)
    {
        float hpBarHeight = 0.03f / maxHp * hp;
        hpNode.localScale = new Vector3(hpNode.localScale.x, hpBarHeight, hpNode.localScale.z);
        float hpRatio = (float)hp / maxHp;
        // Low health turns the bar yellow, and a ratio of 0.2 or less turns it red, both at half
        // alpha. For example, hp 15 of 100 gives 0.15, which is red.
        if (hpRatio > 0.2f && hpRatio <= 0.8f)
            hpUI.color = new Color(1, 1, 0, 0.5f);
        else if (hpRatio <= 0.2f) hpUI.color = new Color(1, 0, 0, 0.5f);
    }

}
