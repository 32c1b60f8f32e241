/*
 * Opening mission 2 records user level 7 with the analytics helper.
 */
using UnityEngine;

public class Mission2 : MissionBase
{
	public Mission2 ()
	{
		
	}

	public override void Open ()
	{
		base.Open ();

		GameAnalysis.SetUserLevel (7);
	}
}
