/*
 * Pop-up that stores its first Init argument as a bag item name, then initializes each attached
 * operation so its saved completion state is reapplied.
 */
using UnityEngine;
public class BagPopBase : PopBase
{
    public string m_BagItemName { get; protected set; }

    public OperationBase[] m_Operations;
    protected bool m_IsDelete;

    public override void Init(params string[] paramter)
    {
        base.Init(paramter);
        if (paramter.Length > 0)
        {
            m_BagItemName = paramter[0];
        }
        for (int i = 0; i < m_Operations.Length; i++)
        {
            m_Operations[i].Init();
        }
    }
}
