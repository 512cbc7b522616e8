/*
 * Makes an engine sprite flicker by easing its alpha toward a random target. A new target is
 * picked every 0.1 seconds, and StopEngineAnimation fades the sprite out and then deactivates it.
 */
using UnityEngine;

public class EngineAnimation : MonoBehaviour {
	public exSprite engineTexture;
	public float randomValue;
	private int speed = 10;
	public int state;//0:正常transform，1:停止
	
	// Use this for initialization
	public void Start () {
		engineTexture = gameObject.GetComponent<exSprite>();
		// Draws the sprite with the war plane's camera, found through the SceneManager on the
		// UICamera-tagged object.
		engineTexture.renderCamera = GameObject.FindWithTag("UICamera").GetComponent<SceneManager>().warPlane.cameraControl.cam;
		InvokeRepeating("RandomValue",0.1f,0.1f);
	}

    public void Update()
    {
        // The ease factor is deltaTime*speed; at 60 fps and speed 10 it closes about 17% of the
        // gap each frame.
        float alpha =  Mathf.Lerp(engineTexture.color.a, randomValue, Time.deltaTime*speed);
        engineTexture.color = new Color(engineTexture.color.r, engineTexture.color.g, engineTexture.color.b,alpha);
        if(state == 1){
            if (engineTexture.color.a < 0.01f)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void RandomValue()
    {
		// The target can pass 1, so the alpha spends part of its time at full opacity.
		randomValue = Random.Range(0.8f,1.1f);
    }
    public void StopEngineAnimation()
    {
		CancelInvoke("RandomValue");
		// A target of 0 with speed 1 gives a slower fade, and state 1 lets Update deactivate the
		// object once alpha drops below 0.01.
		randomValue = 0;
		speed = 1;
        state = 1;
    }
}
