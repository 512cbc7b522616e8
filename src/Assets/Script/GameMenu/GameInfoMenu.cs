/*
 * Shows the game title at a slowly growing scale for two seconds, then asks the black wall to run,
 * passing Hide as its callback. Hide stops the growth, hides the title and loads the MainMenu
 * scene.
 */
using UnityEngine;
using System.Collections;

public class GameInfoMenu : MonoBehaviour {
	public Transform nameAndCompany;
	public BlackWall blackWall;
	// Use this for initialization
	IEnumerator Start () {	
		PlayerInformation.showGameName = true;
		InvokeRepeating("Largen",0.03f,0.03f);
		yield return new WaitForSeconds(2);
		blackWall.ActiveBlackWall(new CompilerGenerated.di(Hide));
	}
	
public void Largen(){
		// Adds 0.03 times the frame time every 0.03 seconds, so the growth is very slow.
		nameAndCompany.localScale = new Vector3(nameAndCompany.localScale.x + 0.03f*Time.deltaTime, nameAndCompany.localScale.y + 0.03f*Time.deltaTime, nameAndCompany.localScale.z);
}
public void Hide(){
	CancelInvoke("Largen");
	//隐藏游戏商标
	gameObject.SetActive(false);
	Application.LoadLevel("MainMenu");
	}
}
