/*
 * Keeps the player's progress and settings in static fields shared across scenes, and mirrors each
 * change into PlayerPrefs. LoadData fills the fields and the per-scene SceneData from stored keys,
 * and the setters then update a field and its key together. SaveSceneData and CalculateReward use
 * sceneNum, sceneMissionNum and missionNum to find the stored grade and the MissionInfo reward
 * entry, so those fields must already point at the finished mission. SaveSceneData puts its payout
 * in tempMoney, which GetTempMoney returns.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInformation : MonoBehaviour {
	[System.NonSerialized]
	public static bool showGameName = false;
	[System.NonSerialized]
	public static int sceneNum;
	[System.NonSerialized]
	public static int sceneIndex;
	[System.NonSerialized]
	public static int sceneMissionNum;
	[System.NonSerialized]
	public static int sceneType;
	[System.NonSerialized]
	public static int sceneRouteNum;
	[System.NonSerialized]
	public static string missionName;
	[System.NonSerialized]
	public static int missionNum;
	[System.NonSerialized]
	private static int usingWarplane;
	
	
	[System.NonSerialized]
	public static bool isTouchControl;
	[System.NonSerialized]
	public static SceneData[] sceneDatas;
	[System.NonSerialized]
	public static System.String warplanes = "0111111";
	[System.NonSerialized]
	private static int money=0;
	
	[System.NonSerialized]
	public static int bgm;
	[System.NonSerialized]
	public static int effectSound;
	[System.NonSerialized]
	public static int bloomEffect;

	[System.NonSerialized]
	public static bool setGoldCupCount;
	[System.NonSerialized]
	public static int goldCupCount;
	
	[System.NonSerialized]
	public static int theLastMissionNum=0;
	[System.NonSerialized]
	public static int theLastSceneMissionNum=0;
	
	[System.NonSerialized]
	private static int tempMoney=0;
	
	/// <summary>
	/// Reads PlayerPrefs on every call, so the stored value overwrites the cached field.
	/// </summary>
	public static int GetMoney(){
		money =PlayerPrefs.GetInt("Money",0);
		return money;
	}
	
	public static void SetMoney(int nowMoney){
		money = nowMoney;
		PlayerPrefs.SetInt("Money",money);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// For example, index 2 turns "0111111" into "0101111". The whole string is then saved.
	/// </summary>
	public static void SetWarplanes(int warplaneIndex){
		warplanes=ReplaceIndex(warplaneIndex, warplanes, "0");
		PlayerPrefs.SetString("Warplanes",warplanes);
		PlayerPrefs.Save();
	}
	
	
	
	public static int GetUsingWarplane(){
		return usingWarplane;
	}

	public static void SetUsingWarplane( int index ){
		usingWarplane = index;
	}
	
	public static void SaveUsingWarplane(){
		PlayerPrefs.SetInt("Using",usingWarplane);
	}
	
	/// <summary>
	/// PlayerPrefs has no bool type, so the choice is stored as 1 or 0. LoadData reads any nonzero
	/// value as true.
	/// </summary>
	public static void SetControler(bool  @bool ){
		if(@bool )
		{
			isTouchControl = true;
			PlayerPrefs.SetInt("Controler",1);	
		}
		else{
			isTouchControl = false;
			PlayerPrefs.SetInt("Controler",0);	
		}
	}
	
	public static void SetBGM ( int i){
		bgm = i;
		PlayerPrefs.SetInt("BGM",bgm);
	}
	
	public static void SetEffectSound ( int i){
		effectSound = i;
		PlayerPrefs.SetInt("EffectSound",effectSound);
	}
	
	public static void SetBloomEffect ( int i){
		bloomEffect = i;
		PlayerPrefs.SetInt("BloomEffect",bloomEffect);
	}
	
	
	/// <summary>
	/// Replaces the single character at index with str. Index must be below res.Length, or
	/// Substring throws.
	/// </summary>
	static string ReplaceIndex(int index, string res, string str){
		return res.Substring(0, index) + str + res.Substring(index + 1);		
	}
	
	
	
	
	/// <summary>
	/// The body runs only while sceneDatas is null, so only the first call loads anything. The
	/// scene count and the missions per scene come from mainMenuManager. Any missing key falls back
	/// to its default.
	/// </summary>
	public static void LoadData(MainMenuManager mainMenuManager){
		if(sceneDatas==null ){
			sceneDatas=new SceneData[mainMenuManager.scenes.Length];
			for(int i=0;i<sceneDatas.Length;i++){
				sceneDatas[i]=new SceneData();
				sceneDatas[i].LoadData(i, mainMenuManager.scenes[i].missions.Length);
			}
			warplanes = PlayerPrefs.GetString("Warplanes","0111111");
			money =PlayerPrefs.GetInt("Money",0);
			usingWarplane=PlayerPrefs.GetInt("Using",0);
			isTouchControl = (PlayerPrefs.GetInt("Controler",0) != 0);
			bgm=PlayerPrefs.GetInt("BGM",0);
			effectSound=PlayerPrefs.GetInt("EffectSound",0);
			bloomEffect=PlayerPrefs.GetInt("BloomEffect",0);
			theLastMissionNum = PlayerPrefs.GetInt("TheLastMissionNum",0);
			theLastSceneMissionNum = PlayerPrefs.GetInt("TheLastSceneMissionNum",0);
		}
		
		
	}
	
	
	public static  void SaveSceneData(int missionFinishGrade,float bestTime){
		string a="sceneData"+sceneNum;
		// This is the best-time key. For example, sceneNum 2 and sceneMissionNum 1 give
		// "sceneData1Speed2".
		string b = "sceneData"+sceneMissionNum+"Speed"+sceneNum;
		string res = sceneDatas[sceneNum].missionFinishGrade;
		float[] ress = sceneDatas[sceneNum].bestTime;
		// Each character of missionFinishGrade is one mission's grade digit. The grade is read
		// before any update, so the rewards below compare against the previous best.
		int loadMissionFinishGrade = int.Parse(res[sceneMissionNum].ToString());
		
		if(missionFinishGrade >loadMissionFinishGrade){
			res = ReplaceIndex(sceneMissionNum, res, (missionFinishGrade).ToString());
			sceneDatas[sceneNum].missionFinishGrade =res;
			PlayerPrefs.SetString(a,res);
		}
		
		
		// Only a strictly lower time replaces the stored best.
		if(bestTime < ress[sceneMissionNum]){
			sceneDatas[sceneNum].bestTime[sceneMissionNum] = bestTime;
			PlayerPrefs.SetFloat(b,bestTime);
		}
		
		SceneMissionInfo  missionInfo=MissionInfo.sceneMissionInfos[missionNum]; 
		tempMoney =0;
		// Adds one amount for each grade up to the grade reached. Grade 0 alone pays
		// rewards_None/5. Each of grades 1 to 3 pays its full reward if the old grade was below
		// it, and an integer fifth otherwise. For example, going from old grade 1 to new grade 3
		// pays rewards_Copper/5 + rewards_Silver + rewards_Gold.
		for(int i=0;i<=missionFinishGrade;i++){
			
			if(i==0 && missionFinishGrade == 0){
				tempMoney+= missionInfo.rewards_None/5;
			}
			if (i==1){
				if(loadMissionFinishGrade <1){
					tempMoney+= missionInfo.rewards_Copper ;
				}else{
					tempMoney+= missionInfo.rewards_Copper/5;
				}
			}
					
			if (i==2 ){
				if(loadMissionFinishGrade <2){
					tempMoney+= missionInfo.rewards_Silver ;
				}else{
					tempMoney+= missionInfo.rewards_Silver/5;
				}
			}
		  		
			if (i==3) { 
				if(loadMissionFinishGrade <3){
					tempMoney+=  missionInfo.rewards_Gold;
				}else{
					tempMoney+= missionInfo.rewards_Gold/5;
				}
			}
		}

		
		
		
		// Adds to the stored value, not the cached field. A missing key reads as 0.
		SetMoney ( PlayerPrefs.GetInt("Money")+tempMoney);
		
		theLastMissionNum = missionNum;
		PlayerPrefs.SetInt("TheLastMissionNum",theLastMissionNum);
		theLastSceneMissionNum = sceneMissionNum;
		PlayerPrefs.SetInt("TheLastSceneMissionNum",theLastSceneMissionNum);
		PlayerPrefs.Save();
	}
	
	
	public static int  GetTempMoney(){
		return tempMoney;
	}
	
	
	/// <summary>
	/// Uses the same full-or-fifth rule as SaveSceneData, but for one cup grade only, and saves
	/// nothing. Any grade outside 1 to 3, including 0, returns 0.
	/// </summary>
	public static int CalculateReward(int cupGrade){
		string res;
		int loadMissionFinishGrade=0;

		res = sceneDatas[sceneNum].missionFinishGrade;
		loadMissionFinishGrade = int.Parse(res[sceneMissionNum].ToString());
		
		SceneMissionInfo  missionInfo=MissionInfo.sceneMissionInfos[missionNum]; 
		
		
		if(cupGrade == 1){
			if(loadMissionFinishGrade <cupGrade){
				return missionInfo.rewards_Copper;
			}else{
				return missionInfo.rewards_Copper/5;
			}
		}
		if(cupGrade == 2){
			if(loadMissionFinishGrade <cupGrade){
				return missionInfo.rewards_Silver ;
			}else{
				return missionInfo.rewards_Silver/5;
			}
		}
		if(cupGrade == 3){
			if(loadMissionFinishGrade <cupGrade){
				return missionInfo.rewards_Gold ;
			}else{
				return missionInfo.rewards_Gold/5;
			}
		}
		return 0;
	}
	
	
	/// <summary>
	/// Performs only the grade and best-time update, for an explicit scene and mission. The
	/// parameters hide the static fields with the same names. Money and the last-mission keys are
	/// left unchanged.
	/// </summary>
	public static  void SaveSceneData2(int sceneNum,int sceneMissionNum,int missionFinishGrade,float bestTime){
		string a="sceneData"+sceneNum;
		string b = "sceneData"+sceneMissionNum+"Speed"+sceneNum;
		string res = sceneDatas[sceneNum].missionFinishGrade;
		float[] ress = sceneDatas[sceneNum].bestTime;
		
		if(missionFinishGrade >int.Parse(res[sceneMissionNum].ToString())){
			res = ReplaceIndex(sceneMissionNum, res, (missionFinishGrade).ToString());
			sceneDatas[sceneNum].missionFinishGrade=res;
			PlayerPrefs.SetString(a,res);
		}
		
		if(bestTime < ress[sceneMissionNum]){
			sceneDatas[sceneNum].bestTime[sceneMissionNum] = bestTime;
			PlayerPrefs.SetFloat(b,bestTime);
		}
		PlayerPrefs.Save();
	}
}
