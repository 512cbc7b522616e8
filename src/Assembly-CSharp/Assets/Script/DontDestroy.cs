/*
 * Keeps this object across scene loads and starts Google Play billing, querying four product ids.
 */
using UnityEngine;

[System.Serializable()]
public class DontDestroy : MonoBehaviour
{

    public void Start()
    {
        Application.DontDestroyOnLoad(this.gameObject);

        GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        GoogleIAB.queryInventory(new string[] { "money1", "money2", "money3", "money4" });
    }
}
