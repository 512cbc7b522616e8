/*
 * Fires one missile per reload and shows reload progress on this launcher's missile UI. It does so
 * by sliding the UI's _Mask texture offset from 0.4 down to 0.
 */
using UnityEngine;

public class MissileLauncher : MonoBehaviour
{
    public WarPlane warPlane;
    public int missileLauncherNum;
    public bool isReloading;//判断导弹是否装载完毕
    private float offsetY = 0.4f;

    private GamePool gamePool;

    public void LaunchMissile(GameObject missile_Prefab, Transform target, float velocity)
    {
        if (!isReloading)
        {
            StartCoroutine(((GameObject)Instantiate(missile_Prefab, transform.position, transform.rotation)).GetComponent<Missile>().InitializeMissile(target, velocity));
            isReloading = true;
            offsetY = 0.4f;
            warPlane.uiManager.missilesUIs[missileLauncherNum].material.SetTextureOffset("_Mask", new Vector2(0,0.4f));
        }
    }

    public void LateUpdate()
    {
        if (isReloading)
        {
            // The offset falls 0.08 per second, so a reload takes 0.4 / 0.08 = 5 s. Clamping makes
            // it land exactly on 0, which the equality test needs.
            offsetY = Mathf.Clamp(offsetY - Time.deltaTime * 0.08f, 0, 0.4f);
            warPlane.uiManager.missilesUIs[missileLauncherNum].material.SetTextureOffset("_Mask", new Vector2(0, offsetY));
            if (offsetY == 0)
                isReloading = false;
        }
    }
}
