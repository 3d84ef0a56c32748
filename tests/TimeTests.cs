/*
 * Tests that per-frame account timers and their login timeout fire on schedule and stop once
 * removed, and that manager timers tick a set number of times. Also checks that network time sync
 * follows the local clock, finds the next local midnight and lets a pending switch go through,
 * including when entered from the education scene.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Xunit;

/// <summary>Timers and network time (issue 5, jobs 3 and 4).</summary>
public class TimeTests : GameTest
{
    class CountingAccount : AccountObject
    {
        public int updates;

        /// <summary>
        /// Counts every call so the test can see that the update timer fires once per frame.
        /// </summary>
        protected override void update(object param) => updates++;
    }

    [Fact]
    public void TimersRunEachFrameAndAfterTheirIntervalUntilRemoved()
    {
        var account = new CountingAccount();
        var failures = new List<int>();
        account.loginFailedEvent += failures.Add;
        account.start();
        account.guestLogin();
        Frames(3);
        Assert.Equal(3, account.updates);
        // With 3 frames already run, this leaves the 30-second timeout two frames away, so no
        // failure yet; the next 4 frames cross it and report -1.
        Frames(60 * 30 - 5);
        Assert.Empty(failures);
        Frames(4);
        Assert.Equal(new[] { -1 }, failures);
        // Another 31 seconds shows the timeout fails only once.
        Frames(60 * 31);
        Assert.Single(failures);

        account.guestLogin();
        // After success and stop, neither the update count nor the failure count moves again.
        account.loginSuccess("id", "name", 1, false);
        account.stop();
        int updates = account.updates;
        Frames(60 * 31);
        Assert.Equal((updates, 1), (account.updates, failures.Count));

        int ticks = 0;
        TimerCallback tick = _ => ticks++;
        // With a 0.5 interval, 29 frames stay short of one tick; the 2 repeats then cap the count
        // at 2.
        SingletonData<TimerManager>.Instance.Add(0.5f, 2, tick);
        Frames(29);
        Assert.Equal(0, ticks);
        Frames(100);
        Assert.Equal(2, ticks);
    }

    [Fact]
    public void SyncTakesThisMachinesClockAndMakesTheTimeEffective()
    {
        ConfigHandler<ModuleManager>.Instance.LoadGameData();
        AccountDataHandler account = DataHandler<AccountDataHandler>.Instance;
        for (int i = 0; i < 3; i++)
        {
            account.addSwitchCount();
        }
        // An early target time means the refresh is due as soon as the time becomes effective.
        account.dataRoot.switchData.refreshTimeObject.targetTime = 1;
        NTPManger ntp = NTPManger.Instance;
        Assert.False(ntp.isEffective);
        Assert.False(account.dataRoot.canSwitch);

        var events = new List<string>();
        ntp.synchronizeStartEvent += () => events.Add("start " + ntp.isSynchronize);
        ntp.synchronizeSuccEvent += () => events.Add("success " + ntp.isEffective);
        ntp.synchronizeFailEvent += () => events.Add("fail");
        Assert.True(NTPManger.ConnectionEnabled());
        ntp.checkSynchronizeTime();
        Assert.Equal(new[] { "start True", "success True" }, events);
        Assert.False(ntp.isSynchronize);
        Assert.InRange(Math.Abs(ntp._networkOffset), 0, 1);
        Assert.InRange(ntp.time - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 1);

        DateTimeOffset midnight = DateTimeOffset.FromUnixTimeSeconds(ntp.ZeroTimeStamp).ToLocalTime();
        Assert.Equal(TimeSpan.Zero, midnight.TimeOfDay);
        // The next local midnight lies 1 second to 25 hours ahead, which leaves room for a
        // daylight-saving shift.
        Assert.InRange(ntp.ZeroTimeStamp - ntp.time, 1, 25 * 3600);
        Assert.True(account.dataRoot.canSwitch);
    }

    [Fact]
    public void TheEducationSceneSynchronisesTheTimeOnTheHubsTicks()
    {
        EducationTests.Enter();
        Assert.False(NTPManger.Instance.isEffective);
        Frames(6 * 60);
        Assert.True(NTPManger.Instance.isEffective);
    }
}
