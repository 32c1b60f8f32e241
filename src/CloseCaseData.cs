/*
 * Serializable container whose one field lists CloseCaseInfo entries.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 关闭案件的数据脚本
/// </summary>
[Serializable]
public class CloseCaseData
{
    public List<CloseCaseInfo> CloseCase;
}
