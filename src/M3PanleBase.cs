/*
 * Base event-point panel: a saved flag under m_OperationName reads "0" when absent. Init replays
 * Complete when the flag is "1". Complete skips null entries in both object lists. Open tries
 * m_OpenChatID, and its end saves "1" and completes. Subclasses call base.Open first, so this chat
 * is always tried before their own steps.
 */
using UnityEngine;

/// <summary>
/// 事件点基类
/// </summary>
public class M3PanleBase : PanelBase
{
	public string m_OperationName;
	public GameObject[] m_ObjActiveTrue;
	public string m_OpenChatID;
	public GameObject[] m_ObjActiveFalse;
	#region 相关事件状态
	public string m_Value

	{
		get { 

			return GameDataManager.GetData(m_OperationName,"0");
		}

		set { 

			GameDataManager.SaveData(m_OperationName,value.ToString());
		}
	}
	#endregion

	public override void Init ()
	{
		base.Init ();
		if (m_Value == "1") {
			Complete ();
		}
	}

	public virtual void Complete()
	{
		for (int i = 0; i < m_ObjActiveTrue.Length; i++) {
			if (m_ObjActiveTrue [i] != null) {
				m_ObjActiveTrue [i].SetActive (true);
			}
		}
		for (int i = 0; i < m_ObjActiveFalse.Length; i++) {
			if (m_ObjActiveFalse [i] != null) {
				m_ObjActiveFalse [i].SetActive (false);
			}
		}
	}

	public override void Open ()
	{
		base.Open ();

		GameFactory.CanStartChat (m_OpenChatID, (string chatID) => {
			m_Value = "1";
			Complete ();
		});

	}
}
