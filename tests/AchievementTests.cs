/*
 * Checks that achievement progress moves with play, shows in the achievements window, outlives a
 * saved restart and is cleared by a version change; that an achievement counts as done once it
 * reaches its value and is then reported to the Social platform; and that completions already on
 * the platform are taken in at sign-in.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class AchievementTests
{
    private static AchievementManager Manager { get { return AchievementManager.GetInstance(); } }

    [Fact]
    public void PlayMovesProgressWhichTheWindowShowsAndASaveKeepsAcrossARestart()
    {
        // GetTempFileName creates the file, so deleting it leaves a unique path with no saved
        // prefs behind it.
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        Play.Start();
        Host.prefsPath = prefs;
        // Every layer becomes a wall whose one item lies in cell 7, so the drag from cell 6 to
        // cell 7 picks it up.
        Play.WithWalls(Play.Wall((7, TileType.Glod)), () =>
        {
            Play.StartGame();
            Play.Run("drag " + Play.Cell(6) + " " + Play.Cell(7));
            Assert.True(Play.Until(() => GamerData.GetInstance().nowLayerIndex >= 2));
        });
        Assert.Equal(1, Manager.GetProgress("f"));
        Assert.Equal(1, Manager.GetProgress("n"));
        SceneManager.LoadToScene(SceneManager.Scenes.MainMenu, WindowsManager.Windows.none);
        Play.Run("wait 0.1", "click Btn_ACHIEVEMENTS");
        // The row named 5, which MenuTests ties to "f", shows one of ten.
        Assert.Equal("1/10", Play.Text("Content/5/Progress"));
        Play.Run("quit");
        Host.Quit();

        // Reset reloads from the saved file as a new run would; the second Init must leave the
        // loaded progress as it is.
        Host.Reset(prefs);
        Manager.Init();
        Manager.Init();
        Assert.Equal(1, Manager.GetProgress("f"));
        Assert.Equal("7", PlayerPrefs.GetString("GetedItems"));
        // With the saved version set to 0, the next Init drops the stored progress.
        PlayerPrefs.SetInt("AchievementVersion", 0);
        Manager.Init();
        Assert.Equal(0, Manager.GetProgress("f"));
    }

    [Fact]
    public void ReachingItsValueMarksAnAchievementDoneAndReportsIt()
    {
        Play.Start();
        // Four of "k" leave achievement 8 open and nothing on the platform; the fifth completes
        // it.
        Manager.AddProgress("k", 4);
        Assert.False(Manager.IsDone(8));
        Assert.Empty(LoadPlatformAchievements());
        Manager.AddProgress("k", 1);
        Assert.True(Manager.IsDone(8));
        Manager.SetProgress("b", 31);
        // A lower value after 31 does not undo achievement 1.
        Manager.SetProgress("b", 3);
        Assert.True(Manager.IsDone(1));
        Assert.Equal(new[] { "google.depth30", "google.slow5" }, LoadPlatformAchievements().Where(a => a.completed).Select(a => a.id).OrderBy(s => s));
    }

    [Fact]
    public void TestGameCenterSignsInAndMarksDoneWhatThePlatformReportsComplete()
    {
        Play.Start();
        // Seeded on the platform before sign-in: one complete, one half done.
        Social.ReportProgress("google.split10", 100, null);
        Social.ReportProgress("google.god5", 50, null);
        TestGameCenter gameCenter = new GameObject("TestGameCenter").AddComponent<TestGameCenter>();
        Play.Run("wait 0.1");
        Assert.True(gameCenter.success);
        // The half-done entry (50 of 100) leaves achievement 7 open.
        Assert.True(Manager.IsDone(6));
        Assert.False(Manager.IsDone(7));
    }

    private static IAchievement[] LoadPlatformAchievements()
    {
        IAchievement[] loaded = null;
        // The stub calls back before returning, so loaded is set here.
        Social.LoadAchievements(a => loaded = a);
        return loaded;
    }
}
