using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Reason
{
    /// <summary>  /// 理由id  /// </summary>
    public string ID;
    public string NameID;
    public string DescribeID;
    public List<int> Lv1Reasons;
    public List<int> Lv2Reasons;
    public List<int> Lv3Reasons;
    public string ChatID;
    public int Archive;
}


//理由验证数据类
[Serializable]
public class ReasonMapData
{
    public string reasonID;
    public bool canTouch;
    public int reasonLv;
    public Vector2 gridPos;
    public int parentItemReasonID;
}

//角色信息json
[Serializable]
public class RoleInfo
{
    /// <summary>
    /// 角色ID G000
    /// </summary>
    public string ID;

    /// <summary>
    /// 角色名称ID
    /// </summary>
    public string NameID;

    /// <summary>
    /// 角色介绍
    /// </summary>
    public string Description = string.Empty;

    /// <summary>
    /// 角色年龄
    /// </summary>
    public string Age = string.Empty;

    /// <summary>
    /// 角色职业
    /// </summary>
    public string Job = string.Empty;

    /// <summary>
    /// 判断是否是新的
    /// </summary>
    public bool isNew = true;
}

[Serializable]
public class NormalShowRoleInfo
{
    public string ID;
    public string[] RoleIDS;
}
