/*
 * Scrolls the shared material's texture left at one unit per second, wrapping the x offset back to
 * 0 on reaching -1.
 */
using UnityEngine;

public class FinishEffect : MonoBehaviour {
	public Material finishMaterial;
		void  Update ()
		{
				finishMaterial.mainTextureOffset = new Vector2(finishMaterial.mainTextureOffset.x - Time.deltaTime, finishMaterial.mainTextureOffset.y);
				if (finishMaterial.mainTextureOffset.x <= -1)
						finishMaterial.mainTextureOffset = new Vector2(0, finishMaterial.mainTextureOffset.y);
		}
}
