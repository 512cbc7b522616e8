// The combat course of the mission levels (route 1): ground targets, ground defences, enemy planes, UAVs and
// trains, kept in the Route's arrays so that Route.ResetScene resets them.
using System;
using UnityEngine;

public static partial class Levels
{
    static void BuildCombat(Route route, int sceneIndex, LevelKit kit)
    {
    }
}
