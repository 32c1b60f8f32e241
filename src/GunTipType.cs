/*
 * Entrance tips of case 1's main panel, as indexes into M1MainPanel.m_StObj for ShowStTip.
 */
public static class GunTipType
{
    // The second entrance, shown after the first part of case 1 closes; the guide Guide_2st
    // then points at m_StObj[1].
    public const int WM2 = 1;
}
