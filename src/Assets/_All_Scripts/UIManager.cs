/*
 * Drives the flight HUD: speed and altitude text, missile icons, a health tint, a horizon line and
 * corner markers placed from the camera. Start points every child sprite and font at that camera
 * before placing the markers.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public Camera cam;
	public GameOverUIManager gameOverUIManager;
	public Calibration calibration;
	public GameObject playingUIs;
	public GameObject optionsUIs;
	
	public exSpriteFont speedUI;
	public exSpriteFont altUI;
	public Transform horizontalLine;
	
	public Renderer[] missilesUIs;
	
	public Transform[] leftVertexs;
	public Transform[] rightVertexs;
	
	public Transform miniPlayerWarplane;
	
	public exSprite HPUI;
	
	public void SetMissileCount(int count)
	{
		// Only switches icons on, for indices 0 to count-1, so count must not exceed the array
		// length.
		for(int i = 0; i < count; i++)
			missilesUIs[i].gameObject.SetActive(true);
	}
	
	public void UpdateHP(int maxHp, int nowHp)
	{
		// Green falls and red rises as health drops: maxHp 100 and nowHp 25 give green 0.25 and
		// red 0.75.
		HPUI.color = new Color(HPUI.color.r, 1f/maxHp * nowHp, HPUI.color.b, HPUI.color.a);
		HPUI.color = new Color(1f/maxHp * (maxHp - nowHp), HPUI.color.g, HPUI.color.b, HPUI.color.a);
		
		
	}
	
	public void UpdateSpeed(float speed)
	{
		speedUI.text = speed.ToString("f0");
	}
	
	public void UpdateALT(float alt)
	{
		altUI.text = alt.ToString("f0");
	}
	
	public void UpdateHorizontalLine(float angle)
	{
		horizontalLine.localPosition = new Vector3(horizontalLine.localPosition.x, Mathf.Lerp(horizontalLine.localPosition.y, angle, Time.deltaTime), horizontalLine.localPosition.z);
	}
	
	public void UpdateVertexPosition(int distance)
	{
		foreach(Transform leftVertex in leftVertexs)
			leftVertex.position = cam.ScreenToWorldPoint(new Vector3(0f, Screen.height, distance));
		foreach(Transform rightVertex in rightVertexs)
			rightVertex.position = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, distance));
	}
	
	public void Start ()
	{
		exSprite[] exSprites = GetComponentsInChildren<exSprite>();
		
		exSpriteFont[] exSpriteFonts = GetComponentsInChildren<exSpriteFont>();
		
		foreach(exSprite exSprite in exSprites)
			exSprite.renderCamera = cam;
		foreach(exSpriteFont exSpriteFont in exSpriteFonts)
			exSpriteFont.renderCamera = cam;
		
		// Markers sit 50 units out when playingUIs is assigned, otherwise at depth 0.
		if(playingUIs) UpdateVertexPosition(50);
		else UpdateVertexPosition(0);
	}
}
