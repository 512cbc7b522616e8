/*
 * Formats seconds as m:ss.ff. For example, 125.456 rounds to "125.46" first, and is then split
 * into 2 minutes and 5 seconds, giving "2:05.46".
 */
using UnityEngine;

[System.Serializable]
public class TimeFormat : MonoBehaviour {


	
	
	public static string TimeFormatTo_mm_ss_ms(float t){
		string timeElapsedToString = t.ToString ("f2");
		string ms = timeElapsedToString.Remove(0, timeElapsedToString.Length - 2);		
		string sec = timeElapsedToString.Remove(timeElapsedToString.Length - 3);
		int seconds =int.Parse(sec);
		int minutes =seconds/60;
		seconds %=60;
		sec = seconds.ToString();
		if(sec.Length == 1)
			sec = "0" + sec;
		return minutes + ":" + sec+"."+ms;	
	}
}
