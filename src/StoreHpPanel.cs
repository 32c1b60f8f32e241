/*
 * Store tab that sells stamina (HP); a paid item adds its amount to GameDataManager.HP.
 */
public class StoreHpPanel : StorePanelBase
{
    public StoreGuideFreeItem m_GuideFreeItem;

    protected override void AddNum(int num)
    {
        GameDataManager.HP += num;
    }
}
