/*
 * Store tab that sells tickets; a paid item adds its amount to GameDataManager.Tickets.
 */
public class StoreTicketsPanel : StorePanelBase
{
    protected override void AddNum(int num)
    {
        GameDataManager.Tickets += num;
    }
}
