/*
 * Launches a chaff flare from its parent as a coroutine, so it must be started with
 * StartCoroutine. It enables the flare shortly after release and removes itself after 10 seconds,
 * leaving the trail to fade.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class CChaff : MonoBehaviour {
    public int speed = 100;
    public LensFlare flare;
    public Transform cChaffTrail;
    public GameObject explosion_Prefab;

	public virtual IEnumerator InitializeCChaff () {
        if(PlayerInformation.effectSound == 1)
            audio.enabled = false;

		// The parameterless version always uses speed 300 and may mute audio; the other version
		// takes the speed, truncated to int, so 250.7 becomes 250.
		speed = 300;

        transform.parent = null;
        rigidbody.velocity = transform.TransformDirection (new Vector3 (0, 20, speed));

        // The flare lights only 0.03 seconds after release.
        yield return new WaitForSeconds (0.03f);

        flare.enabled = true;
        Invoke("Destroy", 10f);
	}

    public virtual IEnumerator InitializeCChaff(float velocity) {
		speed = (int)velocity;

        transform.parent = null;
        rigidbody.velocity = transform.TransformDirection (new Vector3 (0, 20, speed));

        yield return new WaitForSeconds (0.03f);

        flare.enabled = true;
        Invoke("Destroy", 10f);
    }

    public virtual void Destroy() {
        cChaffTrail.animation.Stop ();

		// The trail is detached and kept for 3.1 seconds so it can fade after the chaff object is
		// gone.
		cChaffTrail.parent = null;
		Destroy(cChaffTrail.gameObject, 3.1f);
        Destroy(this.gameObject);
	}
}
