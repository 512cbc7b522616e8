using UnityEngine;

public class FanRotate : MonoBehaviour {

	// Update is called once per frame
	void  Update () {
		// Turns one degree per frame, so the spin rate follows the frame rate.
		transform.Rotate(Vector3.back);
	}
}
