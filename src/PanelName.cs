/*
 * Names of mission panels that CloseCasePanel looks up through MissionManager; each value is its
 * name.
 */
public static class PanelName
{
    public const string MainPanel = "MainPanel";
    public const string RoomPanel_3st = "RoomPanel_3st";
    public const string M4PortPanel = "M4PortPanel";
    public const string PanelEnd1 = "PanelEnd1";
    public const string M7地图Panel = "M7地图Panel";
}
