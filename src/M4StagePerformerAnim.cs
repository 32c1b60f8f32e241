/*
 * Handlers called from the stage performer animation. Two of them freeze the clip until a chat
 * finishes. The end handler chains chats S6138, S6139, S6140 and S6141 with 0.3 delays between
 * them. Along the way it switches the music, shakes the UI during S6140, hides the stage people
 * and finally shows the button back to the main panel.
 */
using UnityEngine;
using DG.Tweening;

public class M4StagePerformerAnim : MonoBehaviour
{
    public Animation m_Animation;
    public GameObject m_StagePeople;
    public GameObject m_GoMainPanelBtn;

    public void KeyCallPauseAnimS6136()
    {
        // Speed 0 holds the clip at its current frame. The chat callback sets it back to 1.
        m_Animation["M4StagePerformerAnim"].speed = 0;
        GameFactory.StartChat("S6136", (cid) =>
         {
			m_Animation["M4StagePerformerAnim"].speed = 1;
         });
    }

    public void KeyCallPauseAnimS6137()
    {
        m_Animation["M4StagePerformerAnim"].speed = 0;
        GameFactory.StartChat("S6137", (cid) =>
         {
			m_Animation["M4StagePerformerAnim"].speed = 1;
         });
    }

	public void KeyCallAnimEnd()
	{
		GameFactory.StartChat("S6138", (cid) =>
		{
            SayS6139();
		});
	}
    void SayS6139()
    {
        CoroutineManager.Instance.DelayStart(0.3f, () =>
        {
            GameFactory.StartChat("S6139", (S6139) =>
            {
                SayS6140();
            });
        });
    }
    void SayS6140()
    {
        CoroutineManager.Instance.DelayStart(0.3f, () =>
        {
            // The music switches before the chat opens.
            SoundManager.Instance.PlayBGMAsync(SoundName.escape);
            GameFactory.StartChat("S6140", (S6140) =>
            {
                HideStagePeople();
                UIRoot.Instance.StopShake();
            });
            // The shake starts right after StartChat is called, so it runs while S6140 is shown,
            // and the chat callback stops it.
            UIRoot.Instance.DoShakeLoop();
        });
    }

	void HideStagePeople()
	{
		m_StagePeople.SetActive(false);
        GameFactory.StartChat("S6141", (S6141) =>
        {
            m_GoMainPanelBtn.SetActive(true);
        });
	}

	/// <summary>
	/// Sets the clip speed back to 1 without waiting for a chat.
	/// </summary>
	public void ResumeAnim()
	{
		m_Animation["M4StagePerformerAnim"].speed = 1;
	}
}
