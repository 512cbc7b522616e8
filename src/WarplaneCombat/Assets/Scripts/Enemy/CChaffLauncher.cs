using System.Collections;
using UnityEngine;

public class CChaffLauncher : MonoBehaviour
{
    public WarPlane warPlane;
    public bool isReloading;

    public IEnumerator LaunchCChaff(GameObject cChaff_Prefab)
    {
        if (!isReloading)
        {
            isReloading = true;
            GameObject go = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);//产生干扰弹
            StartCoroutine(go.GetComponent<CChaff>().InitializeCChaff());
            yield return new WaitForSeconds(0.5f);
            GameObject go1 = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);
            StartCoroutine(go1.GetComponent<CChaff>().InitializeCChaff());
            yield return new WaitForSeconds(0.5f);
            GameObject go2 = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);
            StartCoroutine(go2.GetComponent<CChaff>().InitializeCChaff());
        }
    }

    public IEnumerator LaunchCChaff(GameObject cChaff_Prefab,float velocity)
    {
        if (!isReloading)
        {
            isReloading = true;
            GameObject go = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);//产生干扰弹
            StartCoroutine(go.GetComponent<CChaff>().InitializeCChaff(velocity));
            yield return new WaitForSeconds(0.5f);
            GameObject go1 = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);
            StartCoroutine(go1.GetComponent<CChaff>().InitializeCChaff(velocity));
            yield return new WaitForSeconds(0.5f);
            GameObject go2 = (GameObject)Instantiate(cChaff_Prefab, transform.position, transform.rotation);
            StartCoroutine(go2.GetComponent<CChaff>().InitializeCChaff(velocity));
        }
    }

    public void Reload()
    {
        isReloading = false;
    }
}
