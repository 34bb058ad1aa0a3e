/*
 * Launches the player twice on a fresh prefs file. The first launch must show the terms panel over
 * the main menu. After BtnOK, the second launch shows the menu with START and no terms panel, even
 * with --lang ja.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchShowsTermsOverMenuAndAgreeingKeepsThemAway()
    {
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        string first = Play.Player(prefs, "show\nclick BtnOK\nquit\n");
        Assert.Contains("MainMenuPanel(Clone)", first);
        Assert.Contains("Text \"START\"", first);
        Assert.Contains("TermsUsePanel(Clone)", first);

        string second = Play.Player(prefs, "show\nquit\n", "--lang", "ja");
        Assert.Contains("MainMenuPanel(Clone)", second);
        Assert.DoesNotContain("TermsUsePanel", second);
        Assert.Contains("Text \"START\"", second);
    }
}
