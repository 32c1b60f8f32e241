/// <summary>
/// Plays narrative music and sets the end-animation callback before base Open, so the callback is
/// already in place when the animation runs. The callback marks IsTouchGo, shows loading, turns off
/// the UI masks and advances with InitPanel.GoNext.
/// </summary>
public class M3EndAnimPanel : PanelBase
{
	public M3EndAnim m_EndAnim;
	bool IsTouchGo;
	public override void Open ()
	{
		SoundManager.Instance.PlayBGM (SoundName.M1M2Narrative, true);
		IsTouchGo = false;
		m_EndAnim.m_AnimEndCall = () => {

			IsTouchGo = true;

			GameLoading.Instance.ShowLoading (() => {

				UIRoot.Instance.SetUIRectMask2DEnabled(false);
				UIRoot.Instance.m_GameRectMask2D.enabled = false;

				UIRoot.Instance.m_AllMaskImage.SetActive(false);


				InitPanel.Instance.GoNext ();

			}, () => {

			});
		};
		base.Open ();
	}

	public void Btn_BgTouch()
	{
	}
}
