/*
 * When the case-close operation flag is saved and chat S6045 is unwatched, Start plays that chat.
 * It then shows the init panel, which turns off the UI rect masks and the full-screen mask image.
 */
using UnityEngine;

public class Mission1 : MissionBase
{

	void Start()
	{
		if (GameDataManager.GetOperationData("CloseCalse") &&
			GameDataManager.GetWatchChatData ("S6045") == false ) {
			GameFactory.StartChat("S6045", (string chatID) =>
				{ 
					InitPanel.Instance.ShowPanel(()=>
						{							
							UIRoot.Instance.SetUIRectMask2DEnabled(false);
							UIRoot.Instance.m_GameRectMask2D.enabled = false;

							UIRoot.Instance.m_AllMaskImage.SetActive(false);
						}, string.Empty);
				},true);
		}
	}

	public override void Open ()
	{
		base.Open ();
	}
}
