/*
 * The back button closes the panel and, when clue 1127 is held, tries chat S6022 0.4s later.
 */
using UnityEngine;

public class M1_1127Panel : PanelBase
{
	public void Btn_Back()
	{
        Clue clue = GameDataManager.Instance.GetMissionClue("1127");
        if (clue != null) {
            CoroutineManager.Instance.DelayStart(0.4f, () => {
                GameFactory.CanStartChat("S6022");
            });
            
        }
		Btn_Close();
	}
}
