// Stand-in for the DataEye analytics SDK: an analytics-service stand-in that keeps each event it is
// given (and logs it), so that a caller can see what was sent.
using System.Collections.Generic;
using UnityEngine;

public class DCAgent
{
    private static readonly DCAgent agent = new DCAgent();
    public static readonly List<string> events = new List<string>();

    public static DCAgent getInstance() { return agent; }

    public void initWithAppIdAndChannelId(string appId, string channelId) { }

    public static void setDebugMode(bool mode) { }

    /// <summary>
    /// Events are kept in events and logged here; they never reach the DataEye service, as they
    /// would through the SDK.
    /// </summary>
    internal static void Record(params object[] parts)
    {
        string line = string.Join("|", parts);
        events.Add(line);
        Debug.Log("DataEye: " + line);
    }
}

public static class DCCoin
{
    public static void gain(string reason, string coinType, long gain, long total) { DCAgent.Record("coin.gain", reason, coinType, gain, total); }
    public static void lost(string reason, string coinType, long lost, long total) { DCAgent.Record("coin.lost", reason, coinType, lost, total); }
}

public static class DCItem
{
    public static void get(string itemId, string itemType, int itemCount, string reason) { DCAgent.Record("item.get", itemId, itemType, itemCount, reason); }
    public static void consume(string itemId, string itemType, int itemCount, string reason) { DCAgent.Record("item.consume", itemId, itemType, itemCount, reason); }

    public static void buy(string itemId, string itemType, int itemCount, long virtualCurrency, string currencyType, string consumePoint)
    {
        DCAgent.Record("item.buy", itemId, itemType, itemCount, virtualCurrency, currencyType, consumePoint);
    }
}

public static class DCVirtualCurrency
{
    public static void paymentSuccess(string orderId, string iapId, double currencyAmount, string currencyType, string paymentType)
    {
        DCAgent.Record("payment", orderId, iapId, currencyAmount, currencyType, paymentType);
    }
}

public static class DCLevels
{
    public static void complete(string levelId) { DCAgent.Record("level.complete", levelId); }
    public static void fail(string levelId, string failPoint) { DCAgent.Record("level.fail", levelId, failPoint); }
}
