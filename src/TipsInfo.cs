/*
 * Serializable hint record: picture, hint-point cost, and GameDataManager condition keys.
 */
using System;
using UnityEngine;

[Serializable]
public class TipsInfo
{
    public int ID;
    public string picName;
    public int useGold;
    public bool unlock;
    public string condition;

    public string inScene;



}
