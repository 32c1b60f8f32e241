using System;
using UnityEngine;
using Coffee.UIExtensions;
#if !UNITY_EDITOR
using Stores;
using UnityEngine.Purchasing;
#endif


/// <summary>  
/// 身体性别.  
/// </summary>  
public enum TDGender {  
    /// <summary>  
    /// 未知.  
    /// </summary>  
    UNKNOW = 0,  
    /// <summary>  
    /// 男.  
    /// </summary>  
    MALE = 1,  
    /// <summary>  
    /// 女.  
    /// </summary>  
    FEMALE = 2,  
}

public struct NotCenterStruct
{
    public object regTaget;
    public Action<object> action;
}
