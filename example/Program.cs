// The example's start: does Unity's part for the game. It builds the levels in code, loads the splash level,
// then reads the device's input as typed commands (one a line) and prints what a player would see change.
using System;
using System.Globalization;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture makes numbers parse and print with '.', whatever the machine's locale.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        string prefs = Environment.GetEnvironmentVariable("WARPLANE_PREFS");
        // An empty or unset variable keeps the default prefs file.
        if (!string.IsNullOrEmpty(prefs)) UnityEngine.PlayerPrefs.FilePath = prefs;
        Session session = new Session(Console.Out);
        session.Start();
        string line;
        // Runs until input ends. Bad arguments print a line and the loop goes on; any other
        // exception ends it.
        while ((line = Console.ReadLine()) != null)
            try { session.Run(line); }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine("missing or bad arguments: " + line.Trim()); }
        UnityEngine.Application.Quit();
    }
}
