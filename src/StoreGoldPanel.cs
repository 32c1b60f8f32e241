/*
 * Store tab that sells gold; a paid item adds its amount to GameDataManager.Gold.
 */
public class StoreGoldPanel : StorePanelBase
{
    protected override void AddNum(int num)
    {
        GameDataManager.Gold += num;
    }
}
