// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount, AccountType,
// TDGAVirtualCurrency, TDGAItem) and the Tracking SDK: each call is recorded in Calls, which
// tests read, and printed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    public static readonly List<string> Calls = new List<string>();

    internal static void Record(string call)
    {
        // Only stores and prints the call, while the real TalkingData and Tracking SDKs send their
        // events to their servers.
        Calls.Add(call);
        Console.WriteLine("TalkingData: " + call);
    }

    public static void OnStart(string appId, string channelId)
    {
        Record("OnStart " + appId + " " + channelId);
    }

    public static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Record("OnEvent " + actionId + (parameters == null ? "" : " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value))));
    }
}

public enum AccountType
{
    ANONYMOUS,
}

public class TDGAAccount
{
    private string accountId;

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("SetAccount " + accountId);
        return new TDGAAccount { accountId = accountId };
    }

    public void SetAccountType(AccountType type)
    {
        TalkingDataGA.Record("SetAccountType " + accountId + " " + type);
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        TalkingDataGA.Record("OnReward " + virtualCurrencyAmount + " " + reason);
    }
}

public static class TDGAItem
{
    public static void OnUse(string item, int itemNumber)
    {
        TalkingDataGA.Record("OnUse " + item + " " + itemNumber);
    }
}

public class Tracking
{
    public static Tracking Instance { get; } = new Tracking();
    public static readonly List<string> Calls = new List<string>();

    private static void Record(string call)
    {
        // Works like TalkingDataGA.Record: the call is kept in Calls and printed, and nothing is
        // sent.
        Calls.Add(call);
        Console.WriteLine("Tracking: " + call);
    }

    public void init(string appKey, string channelId)
    {
        Record("init " + appKey + " " + channelId);
    }

    public void register(string account)
    {
        Record("register " + account);
    }

    public string getDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public void setEvent(string eventName)
    {
        Record("setEvent " + eventName);
    }
}
