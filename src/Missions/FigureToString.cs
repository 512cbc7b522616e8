/*
 * Formats an integer with thousands commas. The result is built in the static str and arr, which
 * all calls share, and FigureInsertComma clears arr before each run.
 */
using UnityEngine;
using UnityScript.Lang;

using Boo.Lang.Runtime;

[System.Serializable]
public class FigureToString : MonoBehaviour    
{
    public FigureToString() {}
    [System.NonSerialized]
    public static string str;

    [System.NonSerialized]
    public static Array arr = new Array();
    public static string FigureInsertComma(int figure)
    {
        arr.Clear();
        str = RuntimeServices.op_Addition(figure, string.Empty);
        RecheckStringLength();
        return str;
    }

    public static void RecheckStringLength()
    {
        // Recursively moves the last three digits into arr until fewer than four remain, then
        // appends the groups in reverse order. Example: 1234567 gives "1,234,567".
        if (str.Length >= 4)
        {
            arr.Add(str.Substring(str.Length - 3));
            str = str.Remove(str.Length - 3);
            RecheckStringLength();
        }
        else
        {
            for (int i = 0; i < arr.length; i++)
            {
                str = RuntimeServices.op_Addition(str, RuntimeServices.op_Addition(",", arr[arr.length - (i + 1)]));
            }
        }
    }
}
