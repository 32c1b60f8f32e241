/*
 * Serializable wrappers: ReasonMapDatas holds a list that Init creates when missing, and
 * NormalShowRole holds a DefaultRole list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ReasonMapDatas
{
    public List<ReasonMapData> reasonMapDatas;

    public void Init()
    {
        if (reasonMapDatas == null)
        {
            reasonMapDatas = new List<ReasonMapData>();
        }
    }
}

[Serializable]
public class NormalShowRole
{
    public List<NormalShowRoleInfo> DefaultRole;
}
