/*
 * Releases a burst of three chaff decoys from the launcher's current position and rotation, 0.5 s
 * apart. It then keeps the launcher locked until Reload is called. Both LaunchCChaff overloads are
 * coroutines the caller must start, and they differ only in whether a velocity is passed to each
 * chaff's InitializeCChaff. Each chaff's setup coroutine is started on this launcher, so it runs
 * alongside the burst.
 */
using System.Collections;
using UnityEngine;

public class CChaffLauncher : MonoBehaviour
{
    public WarPlane warPlane;
    public bool isReloading;

    public IEnumerator LaunchCChaff(GameObject cChaff_Prefab)
    {
        // The flag is set before the first spawn and only Reload clears it, so any call made
        // before Reload spawns nothing, even after the burst has ended.
        if (!isReloading)
        {
            isReloading = true;
            GameObject firstChaff = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);//产生干扰弹
            StartCoroutine(firstChaff.GetComponent<CChaff>().InitializeCChaff());
            yield return new WaitForSeconds(0.5f);
            GameObject secondChaff = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);
            StartCoroutine(secondChaff.GetComponent<CChaff>().InitializeCChaff());
            yield return new WaitForSeconds(0.5f);
            GameObject thirdChaff = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);
            StartCoroutine(thirdChaff.GetComponent<CChaff>().InitializeCChaff());
        }
    }

    /// <summary>
    /// Same three-chaff burst as above, passing velocity through to each chaff.
    /// </summary>
    public IEnumerator LaunchCChaff(GameObject cChaff_Prefab,float velocity)
    {
        if (!isReloading)
        {
            isReloading = true;
            GameObject firstChaff = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);//产生干扰弹
            StartCoroutine(firstChaff.GetComponent<CChaff>().InitializeCChaff(velocity));
            yield return new WaitForSeconds(0.5f);
            GameObject secondChaff = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);
            StartCoroutine(secondChaff.GetComponent<CChaff>().InitializeCChaff(velocity));
            yield return new WaitForSeconds(0.5f);
            GameObject thirdChaff = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);
            StartCoroutine(thirdChaff.GetComponent<CChaff>().InitializeCChaff(velocity));
        }
    }

    public void Reload()
    {
        isReloading = false;
    }
}
