/*
 * Test parallelization is turned off for the whole assembly, because all tests share one engine,
 * one prefs file and the game's static fields. Fresh puts that shared state back at the start of a
 * test.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    // Fresh engine, an empty PlayerPrefs file, and the game's statics back to their start values.
    public static string Fresh()
    {
        UnityEngine.Engine.Reset();
        // The file name carries the process id, so separate test processes don't share a prefs
        // file; deleting it leaves empty prefs, and the path is returned so tests can re-read it.
        string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "warplane-tests-" + System.Environment.ProcessId + ".txt");
        System.IO.File.Delete(path);
        UnityEngine.PlayerPrefs.FilePath = path;
        UnityEngine.AudioSource.playedAtPoint.Clear();
        PlayerInformation.sceneDatas = null;
        PlayerInformation.sceneNum = PlayerInformation.sceneMissionNum = PlayerInformation.missionNum = 0;
        PlayerInformation.warplanes = "0111111";
        MissionInfo.sceneMissionInfos = null;
        PlayerInformation.bgm = PlayerInformation.effectSound = PlayerInformation.bloomEffect = 0;
        PlayerInformation.theLastMissionNum = PlayerInformation.theLastSceneMissionNum = PlayerInformation.goldCupCount = 0;
        PlayerInformation.setGoldCupCount = PlayerInformation.isTouchControl = false;
        PlayerInformation.SetUsingWarplane(0);
        GoogleIABEventListener.BuyedMoney1 = GoogleIABEventListener.BuyedMoney2 = false;
        GoogleIABEventListener.BuyedMoney3 = GoogleIABEventListener.BuyedMoney4 = false;
        GoogleIAB.requested.Clear();
        return path;
    }
}
