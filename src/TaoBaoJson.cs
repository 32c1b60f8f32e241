/*
 * Serializable shapes for a JSON reply holding api, v, ret and a nested data object.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TaoBaoTime
{
    public string api;
    public string v;
    public string ret;
    public TaoBaoTimeData data;
}

[System.Serializable]
public class TaoBaoTimeData
{
    public string t;
}
