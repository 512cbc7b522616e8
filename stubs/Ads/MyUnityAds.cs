// Stand-in for the game's Unity Ads plug-in (myunityads): the flag that asks for an ad; no ad is shown.
public static class myunityads
{
    public static bool showunity3dads;
}
