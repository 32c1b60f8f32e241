/*
 * Stores the player's roles in a serializable list mirrored by a dictionary keyed by ID, rebuilt
 * by Init, which must run before lookups or adds. AddRole returns the stored role for an ID, first
 * adding a Tools.DeepCopy copy when the ID is new, so callers should keep the returned object
 * rather than the one they passed.
 */
using System;
using System.Collections.Generic;
using Norvario.SDK;

[Serializable]
public class RoleDatas
{
    public List<RoleInfo> RoleData;
    private int mOverTime = 0;
    private int maxMood = 100;
    private int resumeTime = 5;

    public Dictionary<string, RoleInfo> m_RoleDataDic { get; private set; }

    public void Init()
    {
        // mOverTime restarts at resumeTime, 5, on every Init.
        mOverTime = resumeTime;
        if (RoleData == null)
        {
            RoleData = new List<RoleInfo>();
        }
        if (m_RoleDataDic == null)
        {
            m_RoleDataDic = new Dictionary<string, RoleInfo>();
        }
        foreach (var info in RoleData)
        {
            m_RoleDataDic[info.ID] = info;
        }
    }

    public void Update()
    {
    }

    public RoleInfo GetRoleById(string id)
    {
        RoleInfo role;
        // An unknown ID returns null.
        m_RoleDataDic.TryGetValue(id, out role);
        return role;
    }

    public RoleInfo AddRole(RoleInfo role)
    {
        RoleInfo haveRole;
        m_RoleDataDic.TryGetValue(role.ID, out haveRole);
        if (haveRole == null)
        {
            RoleInfo newrole = Tools.DeepCopy<RoleInfo>(role);
            RoleData.Add(newrole);
            m_RoleDataDic[newrole.ID] = newrole;
            return newrole;
        }
        return haveRole;
    }
}
