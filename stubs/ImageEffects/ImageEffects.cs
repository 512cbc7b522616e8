// Stand-in for Unity's image effects (BloomAndLensFlares, the DesaturateEffect and RadiaBlur camera effects):
// behaviours that keep the settings the game sets; they render nothing.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
    public float bloomIntensity = 1f;
    public float bloomThreshhold = 0.5f;
}

public class DesaturateEffect : MonoBehaviour
{
    public float rampOffsetR;
    public float rampOffsetG;
    public float rampOffsetB;
}

public class RadiaBlur : MonoBehaviour
{
    public float fSampleDist = 1f;
    public float fSampleStrength = 2f;
}
