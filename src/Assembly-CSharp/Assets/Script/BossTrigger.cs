/*
 * On first contact with a Warplane-tagged collider, attacks with the boss when its state is 0 or
 * 1, then disables this trigger.
 */
using UnityEngine;

[System.Serializable()]
public class BossTrigger : MonoBehaviour
{

    public Boss boss;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Warplane"))
        {
            if (boss.bossState == 0)
                boss.Attack();
            else if (boss.bossState == 1)
                boss.Attack();
            GetComponent<Collider>().enabled = false;
        }
    }
}
