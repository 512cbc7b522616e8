using UnityEngine;


[System.Serializable]
public class TexutreOffSet : MonoBehaviour {
	
	

	public int uvAnimationTileX = 24; //Here you can place the number of columns of your sheet.
	public int uvAnimationTileY = 1; //Here you can place the number of rows of your sheet.
	public float framesPerSecond = 10;
	
	
	
	// Update is called once per frame
	public void Update () {
		
		
		// Example with 24x1 at 10 fps: time 3.0 gives index 30, which wraps to frame 6 and a u
		// offset of 0.25.
		int index = (int)(Time.time * framesPerSecond);
		// repeat when exhausting all frames
		index = index % (uvAnimationTileX * uvAnimationTileY);
		
		// Size of every tile
		var size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		// split into horizontal and vertical index
		var uIndex = index % uvAnimationTileX;
		var vIndex = index / uvAnimationTileX;
		
		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		var offset = new Vector2 (uIndex * size.x, 1.0f -  size.y - vIndex * size.y);
		
		// renderer.material gives this object its own material instance.
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale  ("_MainTex", size);
	}
}
