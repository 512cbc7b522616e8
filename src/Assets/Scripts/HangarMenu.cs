/*
 * Drives the warplane selection screen: a row of planes spaced 500 units apart slides so the
 * chosen index sits at x 0, arrows hide at the ends of the range, and each selection refreshes the
 * stat pips and the lock panel. SetLock reads PlayerInformation.warplanes to decide whether the
 * lock panel or, in state 1, the play button shows, and in that state also saves an unlocked plane
 * as the one in use. BuyWarplane checks price and, from index 2 up, the previous plane's entry,
 * then charges through BuySuccess and calls SetLock again so the panel reflects the purchase.
 */
using UnityEngine;

[System.Serializable]
public class HangarMenu : MonoBehaviour
{
	public Transform warplanes;
	
	/// <summary>
	/// Kept between minIndex and maxIndex by Previous and Next; indexes warplanesInfo and
	/// PlayerInformation.warplanes.
	/// </summary>
	public int warplaneIndex;
	/// <summary>
	/// Always warplaneIndex times -500; for index 2 the row eases toward x -1000.
	/// </summary>
	public int warplaneTargetPositionX;
	public int minIndex;
	public int maxIndex;
	
	public GameObject previousUI;
	public GameObject nextUI;
	
	public exSpriteFont warplaneInfoNameFont;
	public exSpriteFont warplaneInfoMaxSpeedFont;
	public exSprite[] pointUIs;
	
	public WarplanesInfo[] warplanesInfo;
	public exSprite[] speedPropertyPoints;
	public exSprite[] accelerationPropertyPoints;
	public exSprite[] volumePropertyPoints;
	public exSprite[] missileCountProperty;

	public GameObject warplaneLockRoot;
	public exSpriteFont warplaneLockMoney;
	public exSpriteFont warplaneLockBuyPlaneCondition;
	public BlackWall moneyConditionWarning;
	public BlackWall planeConditionWarning;
	public AudioClip warningSound;
	public GameObject readyMenuPlayRoot;
	/// <summary>
	/// When 1, SetLock also toggles readyMenuPlayRoot and saves the selected plane if unlocked.
	/// </summary>
	public int state;
	
	virtual public void Start (){
		warplaneIndex = PlayerInformation.GetUsingWarplane();
		Vector3 localPosition = warplanes.localPosition;
		// Placed directly rather than eased, so the saved plane is shown at once on entry.
		localPosition.x = warplaneIndex * -500;
		warplanes.localPosition = localPosition;
		warplaneTargetPositionX = warplaneIndex * -500;
		
		if (warplaneIndex == minIndex)
			HidePrevious();
		else
			ShowPrevious();

		if (warplaneIndex == maxIndex)
			HideNext();
		else
			ShowNext();
		
		SetPropertyPoint(warplaneIndex);
		SetLock(warplaneIndex);
	}
	
	/// <summary>
	/// Moves a fraction deltaTime times 6 of the remaining distance per frame, so the row slows as
	/// it nears the target.
	/// </summary>
	virtual public void Update (){
		Vector3 localPosition = warplanes.localPosition;
		localPosition.x = Mathf.Lerp(localPosition.x, warplaneTargetPositionX, Time.deltaTime * 6);
		warplanes.localPosition = localPosition;
	}
	
	/// <summary>
	/// At minIndex nothing changes; otherwise the arrows, pips and lock panel are refreshed for the
	/// new index.
	/// </summary>
	virtual public void Previous (){
		if (warplaneIndex >= minIndex + 1){
			warplaneIndex --;
			warplaneTargetPositionX = warplaneIndex * -500;

			if (warplaneIndex == minIndex)
				HidePrevious();

			// Leaving the last index always makes the next arrow visible again.
			if (!nextUI.active)
				ShowNext();

			SetPropertyPoint(warplaneIndex);
			SetLock(warplaneIndex);
		}
	}
	
	virtual public void Next (){
		if (warplaneIndex <= maxIndex - 1){
			warplaneIndex ++;
			warplaneTargetPositionX = warplaneIndex * -500;

			if (warplaneIndex == maxIndex)
				HideNext();

			if (!previousUI.active)
				ShowPrevious();

			SetPropertyPoint(warplaneIndex);
			SetLock(warplaneIndex);
		}
	}
	
	virtual public void HidePrevious (){
		previousUI.SetActive(false);
	}
	
	virtual public void ShowPrevious (){
		previousUI.SetActive(true);
	}
	virtual public void HideNext (){
		nextUI.SetActive(false);
	}
	
	virtual public void ShowNext (){
		nextUI.SetActive(true);
	}
	
	/// <summary>
	/// Indexes 0 to 5 set their own price and required-plane text; any other index keeps the
	/// previous text but still reads warplanes[nowIndex].
	/// </summary>
	virtual public void SetLock (int nowIndex){
		switch(nowIndex){
			case 0:
				warplaneLockMoney.text = "$10,000";
				warplaneLockBuyPlaneCondition.text = "NONE";
				break;
			case 1: 
				warplaneLockMoney.text = "$60,000";
				warplaneLockBuyPlaneCondition.text = "F-86";
				break;
			case 2: 
				warplaneLockMoney.text = "$600,000";
				warplaneLockBuyPlaneCondition.text = "F-18";
				break;
			case 3: 
				warplaneLockMoney.text = "$1,200,000";
				warplaneLockBuyPlaneCondition.text = "MIG29";
				break;
			case 4: 
				warplaneLockMoney.text = "$2,400,000";
				warplaneLockBuyPlaneCondition.text = "SU35";
				break;
			case 5: 
				warplaneLockMoney.text = "$5,000,000";
				warplaneLockBuyPlaneCondition.text = "F-22";
				break;
		}
		
		// Each entry is parsed from its string form; a nonzero value shows the lock panel, zero
		// hides it.
		if (int.Parse(PlayerInformation.warplanes[nowIndex].ToString()) != 0){
			warplaneLockRoot.SetActive(true);
			warplaneLockMoney.gameObject.SetActive(true);
			if (state == 1)
				readyMenuPlayRoot.SetActive(false);
		}else{
			warplaneLockRoot.SetActive(false);
			warplaneLockMoney.gameObject.SetActive(true);
			// Selecting an unlocked plane in state 1 both reveals play and stores it as the
			// warplane in use.
			if (state == 1){
				readyMenuPlayRoot.SetActive(true);
				PlayerInformation.SetUsingWarplane(nowIndex);
			}
		}
	}
	
	/// <summary>
	/// The caller supplies UpdateMoneyInfoUI, invoked with no arguments after each purchase. Index
	/// 0 or anything above 5 matches no case and does nothing.
	/// </summary>
	virtual public void BuyWarplane (Boo.Lang.ICallable UpdateMoneyInfoUI){
		switch(warplaneIndex){
			// Index 1 needs only money. Example: with 700,000 it calls BuySuccess(640000, 1).
			case 1:
				if (PlayerInformation.GetMoney() >= 60000){
					BuySuccess(PlayerInformation.GetMoney() - 60000, warplaneIndex);
					UpdateMoneyInfoUI.Call(new object[0]);
					SetLock(warplaneIndex);
				}else{
					AudioSource.PlayClipAtPoint(warningSound ,Vector3.zero);
					moneyConditionWarning.ActiveBlackWall();
				}
				break;
			case 2:
				// From index 2 on, the previous plane's entry must be 0, the same value that hides
				// its lock panel in SetLock.
				if (int.Parse(PlayerInformation.warplanes[warplaneIndex - 1].ToString()) == 0){
					if (PlayerInformation.GetMoney() >= 600000){
						BuySuccess(PlayerInformation.GetMoney() - 600000, warplaneIndex);
						UpdateMoneyInfoUI.Call(new object[0]);
						SetLock(warplaneIndex);
					}else{
						AudioSource.PlayClipAtPoint(warningSound ,Vector3.zero);
						moneyConditionWarning.ActiveBlackWall();
					}
				}else{
					AudioSource.PlayClipAtPoint(warningSound ,Vector3.zero);
					planeConditionWarning.ActiveBlackWall();
					// When the previous plane fails the test, the money warning is also shown if
					// funds are short, so both warnings can appear together.
					if (PlayerInformation.GetMoney() < 600000)
						moneyConditionWarning.ActiveBlackWall();
				}
				break;
			case 3:
				if (int.Parse(PlayerInformation.warplanes[warplaneIndex - 1].ToString()) == 0){					
					if (PlayerInformation.GetMoney() >= 1200000){
						BuySuccess(PlayerInformation.GetMoney() - 1200000, warplaneIndex);
						UpdateMoneyInfoUI.Call(new object[0]);
						SetLock(warplaneIndex);
					}else{
						AudioSource.PlayClipAtPoint(warningSound ,Vector3.zero);
						moneyConditionWarning.ActiveBlackWall();
					}
				}else{
					AudioSource.PlayClipAtPoint(warningSound ,Vector3.zero);
					planeConditionWarning.ActiveBlackWall();
					if (PlayerInformation.GetMoney() < 1200000)
						moneyConditionWarning.ActiveBlackWall();
				}
				break;
			case 4:
				if (int.Parse(PlayerInformation.warplanes[warplaneIndex - 1].ToString()) == 0){
					if (PlayerInformation.GetMoney() >= 2400000){
						BuySuccess(PlayerInformation.GetMoney() - 2400000, warplaneIndex);
						UpdateMoneyInfoUI.Call(new object[0]);
						SetLock(warplaneIndex);
					}else{
						AudioSource.PlayClipAtPoint(warningSound ,Vector3.zero);
						moneyConditionWarning.ActiveBlackWall();
					}
				}else{
					AudioSource.PlayClipAtPoint(warningSound ,Vector3.zero);
					planeConditionWarning.ActiveBlackWall();
					if (PlayerInformation.GetMoney() < 2400000)
						moneyConditionWarning.ActiveBlackWall();
				}
				break;
			case 5:
				if (int.Parse(PlayerInformation.warplanes[warplaneIndex - 1].ToString()) == 0){
					if (PlayerInformation.GetMoney() >= 5000000){
						BuySuccess(PlayerInformation.GetMoney() - 5000000, warplaneIndex);
						UpdateMoneyInfoUI.Call(new object[0]);
						SetLock(warplaneIndex);
					}else{
						AudioSource.PlayClipAtPoint(warningSound ,Vector3.zero);
						moneyConditionWarning.ActiveBlackWall();
					}
				}else{
					AudioSource.PlayClipAtPoint(warningSound ,Vector3.zero);
					planeConditionWarning.ActiveBlackWall();
					if (PlayerInformation.GetMoney() < 5000000)
						moneyConditionWarning.ActiveBlackWall();
				}
				break;
		}
	}
	
	/// <summary>
	/// Stores the new balance first, then passes the index to SetWarplanes; SetLock called
	/// afterwards reads the updated entry.
	/// </summary>
	virtual public void BuySuccess (int money, int warplaneIndex){
		PlayerInformation.SetMoney(money);
		PlayerInformation.SetWarplanes(warplaneIndex);
	}
	
	virtual public void BuyFailed (){}
	
	/// <summary>
	/// Each stat spreads over five pips and the missile count over four icons, all read from
	/// warplanesInfo at nowIndex.
	/// </summary>
	virtual public void SetPropertyPoint (int nowIndex){
		warplaneInfoNameFont.text = warplanesInfo[nowIndex].warplaneName;
		warplaneInfoMaxSpeedFont.text = warplanesInfo[nowIndex].maxSpeed;
		float speedPoint = warplanesInfo[nowIndex].speedPoint;
		float accelerationPoint = warplanesInfo[nowIndex].accelerationPoint;
		float volumePoint = warplanesInfo[nowIndex].volumePoint;
		int missileCount = warplanesInfo[nowIndex].missileCount;
		
		// Each pass takes one from the remaining value. Example: speedPoint 3.5 gives sprite 8 on
		// pips 0 to 2, sprite 9 on pip 3, and hides pip 4.
		for (int i = 0; i < 5; i ++){
			speedPropertyPoints[i].renderer.enabled = true;
			
			// The second test is an exact float compare, so only a remainder of exactly 0.5 gets
			// sprite 9; other fractions hide the pip.
			if (speedPoint - 1f >= 0)
				speedPropertyPoints[i].SetSprite(speedPropertyPoints[i].atlas, 8, false);
			else if (speedPoint - 1f == -0.5f)
				speedPropertyPoints[i].SetSprite(speedPropertyPoints[i].atlas, 9, false);
			else 
				speedPropertyPoints[i].renderer.enabled = false;
			
			speedPoint -= 1f;
		}
		
		for (int i = 0; i < 5; i ++){
			accelerationPropertyPoints[i].renderer.enabled = true;

			if (accelerationPoint - 1f >= 0)
				accelerationPropertyPoints[i].SetSprite(accelerationPropertyPoints[i].atlas, 8, false);
			else if (accelerationPoint - 1f == -0.5f)
				accelerationPropertyPoints[i].SetSprite(accelerationPropertyPoints[i].atlas, 9, false);
			else 
				accelerationPropertyPoints[i].renderer.enabled = false;
			
			accelerationPoint -= 1f;
		}
		
		for (int i = 0; i < 5; i ++){
			volumePropertyPoints[i].renderer.enabled = true;

			if (volumePoint - 1f >= 0)
				volumePropertyPoints[i].SetSprite(volumePropertyPoints[i].atlas, 8, false);
			else if (volumePoint - 1f == -0.5f)
				volumePropertyPoints[i].SetSprite(volumePropertyPoints[i].atlas, 9, false);
			else 
				volumePropertyPoints[i].renderer.enabled = false;
			
			volumePoint -= 1f;
		}
		
		// The first missileCount icons are shown and the rest hidden; counts of 4 or more show all
		// four.
		for (int i = 0; i < 4; i ++)
			if (i < missileCount)
				missileCountProperty[i].gameObject.SetActive(true);
			else
				missileCountProperty[i].gameObject.SetActive(false);
	}
}
