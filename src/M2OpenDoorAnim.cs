/*
 * When the animation ends, the study-room button is shown, the animation object hides itself and
 * the study room panel opens.
 */
using UnityEngine;

public class M2OpenDoorAnim : MonoBehaviour {

	public M2StudyRoomPanel m_studyRoomPanel;
	public GameObject m_GoStudyRoomBtn;

	public void AnimEnd()
	{
		m_GoStudyRoomBtn.SetActive (true);
		this.gameObject.SetActive (false);

		m_studyRoomPanel.Btn_Open ();
	}

}
