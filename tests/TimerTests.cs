/*
 * Checks TimerManager, first when driven by game frames and then with Update called directly. It
 * covers the skipped first update, counted and repeating timers, the times passed to callbacks,
 * UnRegister, the dropping of a callback that throws, and Clear.
 */
using Xunit;

public class TimerTests
{
    [Fact]
    public void GameFramesDriveTimers()
    {
        Play.Start();
        int fired = 0;
        // A frequency of 1 means one call: nothing at 0.45 seconds, then one call after a further
        // second.
        TimerManager.Register(0.5f, () => fired++, 1);
        Play.Run("wait 0.45");
        Assert.Equal(0, fired);
        Play.Run("wait 1");
        Assert.Equal(1, fired);
    }

    [Fact]
    public void TimersFireFromTheUpdateAfterRegisteringUpToTheirFrequency()
    {
        TimerManager.Clear();
        int fired = 0;
        TimerManager.Register(1f, () => fired++, 2);
        // The first Update after Register does not count, even at 5 seconds. The 1 + 0.5 that
        // follow bring one call, and 0.5 + 1 more bring the second.
        TimerManager.Update(5f);
        Assert.Equal(0, fired);
        TimerManager.Update(1f);
        TimerManager.Update(0.5f);
        Assert.Equal(1, fired);
        TimerManager.Update(0.5f);
        TimerManager.Update(1f);
        Assert.Equal(2, fired);
    }

    [Fact]
    public void RepeatingTimerPassesItsTimesUntilUnregistered()
    {
        TimerManager.Clear();
        float since = 0, total = 0;
        int fired = 0;
        // Frequency 0 repeats until UnRegister. The callback gets the timer, a since value and a
        // total: the total is 1.2 at the first call, and since is 0.8 at the second.
        uint id = TimerManager.Register(1f, (timer, s, t) => { fired++; since = s; total = t; }, 0);
        TimerManager.Update(0.6f);
        TimerManager.Update(0.6f);
        TimerManager.Update(0.6f);
        Assert.Equal(1, fired);
        Assert.Equal(1.2f, total, 3);
        TimerManager.Update(0.8f);
        Assert.Equal(2, fired);
        Assert.Equal(0.8f, since, 3);
        TimerManager.UnRegister(id);
        TimerManager.Update(5f);
        Assert.Equal(2, fired);
    }

    [Fact]
    public void ThrowingTimerIsDroppedAndClearDropsAll()
    {
        TimerManager.Clear();
        int thrown = 0, kept = 0;
        TimerManager.Register(0.1f, () => { thrown++; throw new System.InvalidOperationException(); }, 0);
        TimerManager.Register(0.1f, () => kept++, 0);
        // Update(0) is the registering update. Over the next two one-second updates, the throwing
        // timer runs once and is then removed, while the other timer fires twice.
        TimerManager.Update(0);
        TimerManager.Update(1f);
        TimerManager.Update(1f);
        Assert.Equal(1, thrown);
        Assert.Equal(2, kept);
        TimerManager.Clear();
        TimerManager.Update(1f);
        Assert.Equal(2, kept);
    }
}
