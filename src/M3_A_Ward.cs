/*
 * Opening the ward shows its red icon, saves the M3_A_Ward operation flag and records user level
 * 14.
 */
using UnityEngine;

public class M3_A_Ward : M3PanleBase
{

	public override void Open ()
	{
		base.Open ();

		ShowTipRedIcon ();

		GameDataManager.SaveOperationData ("M3_A_Ward", "1");

		GameAnalysis.SetUserLevel (14);

	}

	public override void Btn_Open ()
	{
		// Entry is refused with chat S6122 until the ChatS6123Ok operation flag is saved.
		if (GameDataManager.GetOperationData ("ChatS6123Ok")) {
			base.Btn_Open ();
		} else {
			GameFactory.StartChat ("S6122",null,true);
		}
	}
}
