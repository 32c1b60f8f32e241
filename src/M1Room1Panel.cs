/// <summary>
/// Chat-opening panel that also sets the analytics user level to 5 when opened.
/// </summary>
public class M1Room1Panel : PanelOpenChatBase 
{
    public override void Open()
    {
        base.Open();
        GameAnalysis.SetUserLevel(5);
    }
}
