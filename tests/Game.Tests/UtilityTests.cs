using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    [Fact]
    public void NumbersConvertWithinRangeAndOtherwiseGiveNull()
    {
        // Each case expects a converted value only when the source fits the target: 300 fits int
        // but exceeds sbyte's maximum of 127, and -1 is below ulong's minimum of zero, so both
        // give null.
        Assert.Equal(300, NumberConverter.Convert(300L, typeof(int)));
        Assert.Null(NumberConverter.Convert(300L, typeof(sbyte)));
        Assert.Null(NumberConverter.Convert(-1L, typeof(ulong)));
        // A fractional double converts to long as 2 for 2.5, and NaN has no integer value, so it
        // gives null.
        Assert.Equal(2L, NumberConverter.Convert(2.5, typeof(long)));
        Assert.Null(NumberConverter.Convert(double.NaN, typeof(int)));
        // An int source, a decimal target and a null source each give null, even when the value
        // itself would fit.
        Assert.Null(NumberConverter.Convert(5, typeof(long)));
        Assert.Null(NumberConverter.Convert(5L, typeof(decimal)));
        Assert.Null(NumberConverter.Convert(null, typeof(int)));
        Assert.True(NumberConverter.IsNumeric(typeof(float)));
        Assert.False(NumberConverter.IsNumeric(typeof(string)));
    }

    [Fact]
    public void DiceRollsFollowTheirWeightsAndRejectBadOnes()
    {
        // With weights 1 and 99, about 1 roll in 100 should be rare, so 2000 rolls average about
        // 20, and the range 5 to 60 leaves room for chance.
        DiceRoll<string> dice = new DiceRoll<string> { { 1f, "rare" }, { 99f, "common" } };
        // A fixed seed makes the roll sequence repeat from run to run, so the range checks do not
        // fail at random.
        UnityEngine.Random.seed = 7;
        int rare = 0;
        for (int i = 0; i < 2000; i++) rare += dice.Roll() == "rare" ? 1 : 0;
        Assert.InRange(rare, 5, 60);
        // Swapping the weights through SetOutcomeWeight should move the expected rare count to
        // about 1980 of 2000.
        dice.SetOutcomeWeight(99f, "rare");
        dice.SetOutcomeWeight(1f, "common");
        rare = 0;
        for (int i = 0; i < 2000; i++) rare += dice.Roll() == "rare" ? 1 : 0;
        Assert.InRange(rare, 1940, 2000);
        // A zero weight, an outcome never added, and rolling with no outcomes are each expected to
        // throw.
        Assert.Throws<ArgumentException>(() => dice.AddOutcome(0f, "none"));
        Assert.Throws<ArgumentException>(() => dice.SetOutcomeWeight(1f, "missing"));
        Assert.Throws<Exception>(() => new DiceRoll<int>().Roll());
        Assert.Equal("common", dice.GetLastOutcome());
    }

    [Fact]
    public void CloudRollsAndListsTakeValidSettingsOnly()
    {
        // Fresh state is needed so that values cached by earlier tests do not reach these objects.
        Play.Fresh();
        CloudDiceRoll<string> roll = new CloudDiceRoll<string>("weights");
        roll.Add(1f, "a");
        roll.Add(1f, "b");
        CloudList<int> list = new CloudList<int>(new List<int> { 1 }, "list");
        // Settings are cached before Host.Start, which the test expects to apply them: a takes 5,
        // b keeps 1 because -1 is rejected, and c is ignored because it was never added; the list
        // accepts 5.0 as the int 5.
        Settings.Cache("{\"weights\":{\"a\":5,\"b\":-1,\"c\":3},\"list\":[4,5.0]}");
        Host.Start();
        Assert.Equal(new List<float> { 5f, 1f }, roll.Weights);
        Assert.Equal(new List<int> { 4, 5 }, list.Value);
        Play.Fresh();
        // One string entry in the list is expected to reject the whole list, so it stays at its
        // default { 1 }.
        Settings.Cache("{\"list\":[4,\"x\"]}");
        Host.Start();
        Assert.Equal(new List<int> { 1 }, (List<int>)list);
    }

    [Fact]
    public void EnumsParseByNameAndFallBackToTheFirstValue()
    {
        GrenadeManager.GrenadeType parsed;
        Assert.True(EnumUtil.TryParse("Nuke", out parsed));
        Assert.Equal(GrenadeManager.GrenadeType.Nuke, parsed);
        // Parsing is case sensitive, and a failed parse leaves the first value, None.
        Assert.False(EnumUtil.TryParse("nuke", out parsed));
        Assert.Equal(GrenadeManager.GrenadeType.None, parsed);
        Assert.Equal(LevelState.Success, EnumUtil.GetEnumFor<LevelState>(2));
        Assert.Equal(LevelState.Lock, EnumUtil.GetEnumFor<LevelState>(7));
    }

    [Fact]
    public void UtilScriptFormatsTimeNumbersAndParsesJsonFields()
    {
        // 125 seconds is 2 minutes 5 seconds; 6000 seconds is 100 minutes, so minutes are not
        // capped at two digits.
        Assert.Equal("02:05", UtilScript.GetTimeformat(125));
        Assert.Equal("100:00", UtilScript.GetTimeformat(6000));
        // One day after the Unix epoch is 86400 seconds.
        Assert.Equal(86400f, UtilScript.UnixTime(new DateTime(1970, 1, 2)));
        Assert.Equal("1M250K", UtilScript.FormatLargeValues(1250000));
        Assert.Equal("99,999", UtilScript.FormatLargeValues(99999));
        Assert.Equal("0", UtilScript.FormatLargeValues(0));
        var json = (Dictionary<string, object>)MiniJSON.Json.Deserialize("{\"n\":3,\"f\":1.5,\"b\":2,\"s\":\"x\"}");
        Assert.Equal(3, UtilScript.ParseJsonInt(json, "n"));
        Assert.Equal(9, UtilScript.ParseJsonInt(json, "missing", 9));
        Assert.Equal(1.5f, UtilScript.ParseJsonFloat(json, "f"));
        // The numeric value 2 is expected to read as false, not as true.
        Assert.False(UtilScript.ParseJsonBool(json, "b"));
        Assert.Equal("x", UtilScript.ParseJsonString(json, "s"));
        Assert.Equal(new DateTime(2013, 4, 25), UtilScript.ParseFBDate("4/25/2013"));
        // Dates are read month first, so 25 is not a valid month and the result is null.
        Assert.Null(UtilScript.ParseFBDate("25/13/2013"));
        Assert.False(UtilScript.isShittyDevice());
    }

    [Fact]
    public void VectorsAndRandomPicksStayInTheirBounds()
    {
        Assert.True(VectorUtil.CloserThan(Vector3.zero, new Vector3(1, 0, 0), 2f));
        Assert.False(VectorUtil.FartherThan(Vector3.zero, new Vector3(2, 0, 0), 2f));
        Assert.Equal(0.25f, VectorUtil.PercentOfDistance(Vector3.zero, new Vector3(1, 0, 0), 2f));
        Assert.Equal(0f, RandomUtil.Rnd(new List<float>()));
        for (int i = 0; i < 50; i++)
        {
            Assert.Contains(RandomUtil.Rnd(new[] { "a", "b" }), new[] { "a", "b" });
            Assert.InRange(RandomUtil.Rnd(2f, 3f), 2f, 3f);
            // Index picks from a three-element array must fall within 0 to 2.
            Assert.InRange(RandomUtil.RndIdx(new object[3]), 0, 2);
        }
    }

    [Fact]
    public void OnlyOneCoroutineRunnerSurvives()
    {
        Play.Fresh();
        SafeCoroutineRunner first = new GameObject("Runner1").AddComponent<SafeCoroutineRunner>();
        new GameObject("Runner2").AddComponent<SafeCoroutineRunner>();
        // After one frame the second runner is expected to be gone, and the first stays as the
        // instance.
        Engine.Frame();
        Assert.Same(first, SafeCoroutineRunner.instance);
        Assert.Null(GameObject.Find("Runner2"));
    }
}
