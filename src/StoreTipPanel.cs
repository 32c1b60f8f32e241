/*
 * Store tab that sells hint points; a paid item adds its amount to GameDataManager.TipNum.
 */
public class StoreTipPanel : StorePanelBase
{
    protected override void AddNum(int num)
    {
        GameDataManager.TipNum += num;
    }
}
