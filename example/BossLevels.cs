// The boss level (sceneIndex 4): the Boss on route 0, Boss1 on route 1.
using System;
using UnityEngine;

public static partial class Levels
{
    static void BuildBoss(Route route, int r, LevelKit kit)
    {
    }
}
