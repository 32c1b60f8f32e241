/*
 * Mission three root; opening it also reports user level 12.
 */
using UnityEngine;

public class Mission3 : MissionBase
{
    public GameObject m_Rain;

    public override void Open()
    {
        base.Open();
        GameAnalysis.SetUserLevel(12);
    }
}
