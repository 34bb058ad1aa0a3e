/*
 * Runs the player twice on one prefs file to check that progress and settings survive a restart.
 * The first run agrees to the terms, changes the options, plays a seeded game for 60 seconds and
 * quits. The second run prints its panels, which must show the gold, layer and score from the
 * file's ints section and the chosen settings.
 */
using System;
using System.IO;
using System.Text.Json;
using Xunit;

public class SaveTests
{
    [Fact]
    public void RecordsGoldLanguageAndSoundAreThereAfterARestart()
    {
        // GetTempFileName creates the file, so deleting it leaves a fresh path with no saved
        // prefs, as on a first launch.
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        Play.Player(prefs, "click BtnOK\nclick Btn_option\nclick ToggleSound/ON\nclick ToggleGuide/ON\nclick Btn_JP\nclick ButtonClose\n"
            + "click Btn_Start\nclick Panel_Props/1\nclick Panel_menu/Btn_Start\nwait 60\nquit\n", "--seed", "3");
        JsonElement ints = JsonDocument.Parse(File.ReadAllText(prefs)).RootElement.GetProperty("ints");
        Assert.True(ints.GetProperty("maxLayer").GetInt32() > 0);

        string second = Play.Player(prefs, "click Btn_Start\nshow ReadyPlayPanel(Clone)\nclick Panel_menu/Btn_Back\nclick Btn_option\nshow OptionPanel(Clone)\nquit\n");
        Assert.Contains("Label \"" + ints.GetProperty("Glod").GetInt32() + "\"", second);
        Assert.Contains("Label \"" + ints.GetProperty("maxLayer").GetInt32() + "\"", second);
        Assert.Contains("Label \"" + ints.GetProperty("maxScore").GetInt32() + "\"", second);
        Assert.Contains("Text \"スタート\"", second);
        Assert.Contains("ToggleSound" + Environment.NewLine + "    Off [button]", second);
        Assert.Contains("Btn_JP [toggle on]", second);
    }
}
