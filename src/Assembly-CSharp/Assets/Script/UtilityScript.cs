/*
 * Holds a serializable class whose only member is a four-value scene enum.
 */
using System;

[Serializable]
public class UtilityScript
{
    public enum SceneType
    {
        Story,
        LOOP,
        Evade,
        Combat
    }
}
