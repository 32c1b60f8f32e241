/*
 * Base room panel that keeps a progress flag in saved data under m_OperationName, reading "0" when
 * the key is absent. Init replays Complete whenever the flag is exactly "1". Complete turns the
 * listed objects on or off.
 */
using UnityEngine;

public class M2PanleBase : PanelBase
{
	public string m_OperationName;
	public GameObject[] m_ObjActiveTrue;
	public GameObject[] m_ObjActiveFalse;

	/// <summary>
	/// 相关事件状态
	/// </summary>
	/// <value>The m value.</value>
	public string m_Value

	{
		get { 

			return GameDataManager.GetData(m_OperationName,"0");
		}

		set { 

			GameDataManager.SaveData(m_OperationName,value.ToString());
		}
	}
	public override void Init ()
	{
		base.Init ();
		if (m_Value == "1") {
			this.Complete ();
		}
	}

	public virtual void Complete()
	{
		for (int i = 0; i < m_ObjActiveTrue.Length; i++) {
			m_ObjActiveTrue [i].SetActive (true);
		}
		for (int i = 0; i < m_ObjActiveFalse.Length; i++) {
			m_ObjActiveFalse [i].SetActive (false);
		}
	}
}
