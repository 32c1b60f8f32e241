/*
 * One purchasable entry read from JSON. IAPManager reads the CN_ fields on the AiBei path and the
 * other fields otherwise.
 */
using UnityEngine;
using System;

[Serializable]
public class IAPItem
{
    public int ID;
    public string Product_ID;
    public int BuyNum;
    public string Describe;
    public string Price;
    //中文
    public int CN_Price;
    public int CN_BuyNum;
    public string CN_Describe;

    public int ProductType = 1;//1=Default 0=Consumable
}
