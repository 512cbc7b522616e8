[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    // Fresh engine, an empty PlayerPrefs file, and the game's statics back to their start values.
    public static string Fresh()
    {
        UnityEngine.Engine.Reset();
        string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "warplane-tests-" + System.Environment.ProcessId + ".txt");
        System.IO.File.Delete(path);
        UnityEngine.PlayerPrefs.FilePath = path;
        UnityEngine.AudioSource.playedAtPoint.Clear();
        PlayerInformation.sceneDatas = null;
        PlayerInformation.sceneNum = PlayerInformation.sceneMissionNum = PlayerInformation.missionNum = 0;
        PlayerInformation.warplanes = "0111111";
        MissionInfo.sceneMissionInfos = null;
        return path;
    }
}
