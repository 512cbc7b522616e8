/*
 * Moves a marker along a completion bar from distances the caller reports, and hides itself in
 * boss scenes (scene type 4).
 */
using UnityEngine;

public class SceneCompletion : MonoBehaviour
{
	public Transform playerWarplane;
	
	public float maxDistance;
	public float nowDistance;
	
	public bool isInitialize = true;
	public Transform checkPointsFather;
	
	public void Start ()
	{
		if(PlayerInformation.sceneType == 4)
			gameObject.SetActive(false);
	}
	public void SetCompletionBar(float nowD)
	{
		nowDistance = nowD;
	}
	
	public void UpdateCompletionBar(float maxD, float nowD)
	{
		// The first call fixes maxDistance; later calls only ever lower nowDistance, so a larger
		// reported distance is ignored.
		if(isInitialize == true)
		{
			maxDistance = maxD;
			nowDistance = nowD;
			
			isInitialize = false;
		}
		else if(nowD < nowDistance)
			nowDistance = nowD;
				
		if(!IsInvoking("UpdateCompletionBar2"))
			InvokeRepeating("UpdateCompletionBar2", 0.03f, 0.03f);
	}
	
	void UpdateCompletionBar2()
	{
		// Eases the marker's local x toward nowDistance/maxDistance clamped to 0–1; for example
		// 300 of 1200 gives a target of 0.25.
		playerWarplane.localPosition = new Vector3(Mathf.Lerp(playerWarplane.localPosition.x, Mathf.Clamp(1/maxDistance * nowDistance, 0f, 1f), Time.deltaTime * 2), playerWarplane.localPosition.y, playerWarplane.localPosition.z);
	}
}
