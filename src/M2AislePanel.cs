/*
 * Opening the aisle lets chat S6053 complete the room. Chat S60531 then plays a kick sound, starts
 * the door animation and saves the flag as "1". The bedroom opens only after clue 1212 is
 * analyzed; otherwise chat S6058 plays.
 */
using UnityEngine;

public class M2AislePanel : M2PanleBase {

	public PanelBase m_BedRoom;
	public GameObject m_DoorImage;
	public M2OpenDoorAnim m_OpenDoorAnim;

	public override void Open ()
	{
		base.Open ();

		GameFactory.CanStartChat ("S6053", (string chatID) => {
			Complete();

			GameFactory.StartChat ("S60531", (string cid) => {
				SoundManager.Instance.PlayEffect (SoundName.kickDoor);
				m_OpenDoorAnim.gameObject.SetActive(true);
				m_Value = "1";
			},true);
		});
	}

	public void Btn_OpenBedRoom()
	{
		if (GameDataManager.Instance.IsCluesAnalyzeOk ("1212") ) {
			m_BedRoom.Btn_Open ();
		} else {

			GameFactory.StartChat ("S6058",null,true);
		}
	}
}
