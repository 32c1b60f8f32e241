// Stand-in for the TalkingData Game Analytics SDK (global TalkingDataGA, TDGAAccount, AccountType, TDGAItem,
// TDGAVirtualCurrency). No analytics server can be reached here: each call prints one Debug.Log line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public enum AccountType { ANONYMOUS = 0 }

public class TalkingDataGA
{
    private static string s_DeviceId;

    public static void OnStart(string appId, string channelId)
    {
        UnityEngine.Debug.Log("[TalkingData] OnStart appId=" + appId + " channel=" + channelId);
    }

    /// <summary>A stable id for this machine: the start of a SHA-256 of its name.</summary>
    public static string GetDeviceId()
    {
        // Unlike the SDK's own device id, this hashes the machine name once per run and caches it;
        // Convert.ToHexString of the first 16 of the 32 hash bytes gives 32 uppercase hex
        // characters.
        if (s_DeviceId == null)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
            s_DeviceId = Convert.ToHexString(hash, 0, 16);
        }
        return s_DeviceId;
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string items = parameters == null ? "" : string.Join(",", parameters.Select(p => p.Key + "=" + p.Value));
        UnityEngine.Debug.Log("[TalkingData] OnEvent " + actionId + " {" + items + "}");
    }
}

public class TDGAAccount
{
    private readonly string m_AccountId;

    private TDGAAccount(string accountId)
    {
        m_AccountId = accountId;
    }

    public static TDGAAccount SetAccount(string accountId)
    {
        UnityEngine.Debug.Log("[TalkingData] SetAccount " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountType(AccountType type)
    {
        UnityEngine.Debug.Log("[TalkingData] SetAccountType " + m_AccountId + " " + type);
    }

    public void SetLevel(int level)
    {
        UnityEngine.Debug.Log("[TalkingData] SetLevel " + m_AccountId + " " + level);
    }

    public void SetGameServer(string gameServer)
    {
        UnityEngine.Debug.Log("[TalkingData] SetGameServer " + m_AccountId + " " + gameServer);
    }
}

public class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        UnityEngine.Debug.Log("[TalkingData] Item.OnPurchase " + item + " x" + itemNumber + " price=" + priceInVirtualCurrency);
    }

    public static void OnUse(string item, int itemNumber)
    {
        UnityEngine.Debug.Log("[TalkingData] Item.OnUse " + item + " x" + itemNumber);
    }
}

public class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        UnityEngine.Debug.Log("[TalkingData] VirtualCurrency.OnChargeRequest order=" + orderId + " iap=" + iapId + " amount=" + currencyAmount + " " + currencyType
            + " virtual=" + virtualCurrencyAmount + " payment=" + paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        UnityEngine.Debug.Log("[TalkingData] VirtualCurrency.OnChargeSuccess order=" + orderId);
    }

    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        UnityEngine.Debug.Log("[TalkingData] VirtualCurrency.OnReward " + virtualCurrencyAmount + " reason=" + reason);
    }
}
