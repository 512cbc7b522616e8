using UnityEngine;

public class GCC : MonoBehaviour {

	// Update is called once per frame
	void  Update () {
        // Forces a full garbage collection every 50th frame, under once a second at 60 fps.
        if (Time.frameCount % (50) == 0)
          System.GC.Collect();
	}
}
