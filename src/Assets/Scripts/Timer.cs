/*
 * Shows elapsed play time across three sprite fonts. StartTimer records Time.time. While running,
 * Update rebuilds minutes, zero-padded seconds and hundredths every frame, the same way TimeFormat
 * does. StopTimer freezes the values and passes the formatted string and the raw seconds to
 * gameScore.
 */
using UnityEngine;

[System.Serializable]
public class Timer : MonoBehaviour
{
    public exSpriteFont timeUI_mm;
    public exSpriteFont timeUI_ss;
    public exSpriteFont timeUI_ms;

    public GameScore gameScore;

    bool start = false;
    float startTime = 0;
    float timeElapsed = 0;
    string timeElapsedToString;
    string msec;
    string sec;
    int _sce = 0;
    int _minute = 0;
    string result;

    public void StartTimer()
    {
        startTime = Time.time;
        start = true;
    }

    public void StopTimer()
    {
        start = false;
        // Passes the string built by the most recent Update, so it shows the time as of that
        // frame.
        gameScore.SetTimeElapsed(result, timeElapsed);
    }

    public float GetTimeElapsed()
    {
        return timeElapsed;
    }

    // Update is called once per frame
    public void Update()
    {
        if (start)
        {
            timeElapsed = Time.time - startTime;
            timeElapsedToString = timeElapsed.ToString("f2");
            msec = timeElapsedToString.Remove(0, timeElapsedToString.Length - 2);
            sec = timeElapsedToString.Remove(timeElapsedToString.Length - 3);
            _sce = int.Parse(sec);
            _minute = _sce / 60;
            _sce %= 60;
            sec = _sce.ToString();
            if (sec.Length == 1)
                sec = "0" + sec;
            result = ""+_minute+":"+sec+"."+msec;
            timeUI_mm.text = _minute + "";
            timeUI_ss.text = sec;
            timeUI_ms.text = msec;
        }
    }
}
