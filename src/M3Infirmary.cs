/*
 * Opening the infirmary shows its red icon, saves the M3Infirmary flag and records user level 15.
 */
using UnityEngine;

public class M3Infirmary : M3PanleBase
{

	public override void Open ()
	{
		base.Open ();

		ShowTipRedIcon ();

		GameDataManager.SaveOperationData ("M3Infirmary", "1");

		GameAnalysis.SetUserLevel (15);
	}
}
