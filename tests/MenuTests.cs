/*
 * Drives the main menu and its panels through Play. The tests cover the terms on first launch,
 * labels in the saved language, menu buttons opening their panels and Back closing them, and the
 * sound, tutorial and language options and what they save. They also check button sounds, the high
 * score panel and ranking, the achievements list and the alert callbacks. Every test begins with
 * Play.Start; screens are read through Play.Text and Play.Find, while opened links and printed
 * boards are read from Play.Out.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TermsLinkPrintsTheAddressAndAgreeClosesThemForGood()
    {
        // firstLaunch keeps the first-launch flag unsaved, so the terms panel shows.
        Play.Start(firstLaunch: true);
        Play.Run("click BtnLike");
        // Links are printed as an open url line rather than opened.
        Assert.Contains("open url: http://company.example/sp/terms", Play.Out.ToString());
        Assert.NotNull(Play.Find("TermsUsePanel(Clone)"));
        Play.Run("click BtnOK");
        Assert.Null(Play.Find("TermsUsePanel(Clone)"));
        // OK saves that the first launch is over, so the terms do not come back.
        Assert.False(UserData.GetIsFirst());
    }

    [Fact]
    public void MenuIsLabelledInTheSavedLanguageAndEachButtonOpensItsScreen()
    {
        Play.Start();
        // The language is read from saved data by Init and applied when the menu is rebuilt.
        UserData.SaveLang((int)LangType.jp);
        UserData.Init();
        SceneManager.LoadToScene(SceneManager.Scenes.MainMenu, WindowsManager.Windows.none);
        Play.Run("wait 0.1");
        Assert.Equal("スタート", Play.Text("Btn_Start/Text"));
        Assert.Equal("実績", Play.Text("Btn_ACHIEVEMENTS/Text"));

        // The quit button prints an open url line instead of closing the game.
        Play.Run("click Btn_QUITGAME");
        Assert.Contains("open url: https://play.google.com/store/apps/developer", Play.Out.ToString());
        // Each pair names a menu button and the panel it opens; the menu is hidden while the panel
        // is open, and Back removes the panel.
        foreach (string[] pair in new[] {
            new[] { "Btn_HighScore", "HighScorePanel(Clone)" }, new[] { "Btn_ACHIEVEMENTS", "AchievementPanel(Clone)" },
            new[] { "Btn_Start", "ReadyPlayPanel(Clone)" } })
        {
            Play.Run("click " + pair[0]);
            Assert.NotNull(Play.Find(pair[1]));
            Assert.Null(Play.Find("MainMenuPanel(Clone)"));
            Play.Run("click Btn_Back");
            Assert.Null(Play.Find(pair[1]));
        }
        Play.Run("click Btn_option");
        Assert.NotNull(Play.Find("OptionPanel(Clone)"));
        Play.Run("click ButtonClose");
        Assert.Null(Play.Find("OptionPanel(Clone)"));
        Play.Run("click Btn_TUTORIAL", "wait 0.1");
        Assert.NotNull(Play.Find("HelpPanel(Clone)"));
    }

    [Fact]
    public void OptionsSwitchSoundTutorialAndLanguageAndSaveThem()
    {
        Play.Start();
        // The toggle child shown is the current state, so clicking ON turns sound off and brings
        // up the Off child.
        Play.Run("click Btn_option", "click ToggleSound/ON");
        Assert.False(AudioManager.Instance.isMusic);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.NotNull(Play.Find("ToggleSound/Off"));
        Play.Run("click ToggleSound/Off");
        Assert.True(AudioManager.Instance.isMusic);
        Assert.Equal(1, AudioListener.volume);

        // Clicking Off saves a guide value of 1; clicking ON saves 0.
        Play.Run("click ToggleGuide/Off");
        Assert.Equal(1, UserData.GetGuide());
        Play.Run("click ToggleGuide/ON");
        Assert.Equal(0, UserData.GetGuide());

        // Btn_JP relabels open screens and saves the language; a second press goes back to
        // English.
        Play.Run("click Btn_JP");
        Assert.Equal("スタート", Play.Text("Btn_Start/Text"));
        Assert.Equal("サウンド", Play.Text("OptionPanel(Clone)/Text1"));
        Assert.Equal((int)LangType.jp, UserData.GetLang());
        Play.Run("click Btn_JP");
        Assert.Equal("START", Play.Text("Btn_Start/Text"));
    }

    [Fact]
    public void UiSoundsPlayOnlyWhileSoundIsOn()
    {
        Play.Start();
        AudioSource source = AudioManager.Instance.GetComponent<AudioSource>();
        int before = source.played.Count;
        Play.Run("click Btn_option");
        // played[^1] is the latest clip; opening options plays the Button sound.
        Assert.Equal("Button", source.played[^1].name);
        Play.Run("click ToggleSound/ON");
        int off = source.played.Count;
        Play.Run("click ButtonClose");
        // With sound off, closing the panel adds no clip.
        Assert.Equal(off, source.played.Count);
        Assert.True(off > before);
    }

    [Fact]
    public void HighScoreShowsTheRecordsAndItsRankingPrintsTheBoards()
    {
        Play.Start();
        UserData.SetLayer(12);
        UserData.SetScore(3400);
        Play.Run("click Btn_HighScore");
        Assert.Equal("12", Play.Text("Panel_score/Txt_Layer"));
        Assert.Equal("3400", Play.Text("Panel_score/Txt_Highscore"));
        // The iOS ranking button is hidden here; the Google one prints the boards through
        // Social.ShowLeaderboardUI.
        Assert.Null(Play.Find("BtnRankIOS"));
        Play.Run("click BtnRankGoogle");
        Assert.Contains("leaderboards:", Play.Out.ToString());
    }

    [Fact]
    public void AchievementsWindowListsEachInTheCurrentLanguage()
    {
        Play.Start();
        // Progress 10 fills row 5's target of 10, so it shows CLEARED; row 1 at 0 of 30 has no
        // Done label.
        AchievementManager.GetInstance().SetProgress("f", 10);
        Play.Run("click Btn_ACHIEVEMENTS");
        Assert.Equal(AchievementConfig.idList.Count, Play.Find("AchievementPanel(Clone)/Content").transform.childCount);
        Assert.Equal("TOGETHER", Play.Text("Content/5/TextName"));
        Assert.Equal("10/10", Play.Text("Content/5/Progress"));
        Assert.Equal("CLEARED", Play.Text("Content/5/Done"));
        Assert.Null(Play.Find("Content/1/Done"));
        Assert.Equal("0/30", Play.Text("Content/1/Progress"));
        Play.Run("click Btn_Back");
        // The panel reads Global.langType when it opens, so reopening shows Japanese names.
        Global.langType = LangType.jp;
        Play.Run("click Btn_ACHIEVEMENTS");
        Assert.Equal("いっしょに", Play.Text("Content/5/TextName"));
        Global.langType = LangType.en;
    }

    [Fact]
    public void AlertsCallBackTheChosenAnswerAndOkCloses()
    {
        Play.Start();
        string answer = null;
        Alert.ShowAlert("Sure?", "YES", "NO", () => answer = "yes", () => answer = "no");
        Assert.Equal("Sure?", Play.Text("AlertPrefab(Clone)/Text_Content"));
        // The two-answer form has no OK button.
        Assert.Null(Play.Find("AlertPrefab(Clone)/Btn_OK"));
        Play.Run("click Btn_No");
        Assert.Equal("no", answer);
        // Either answer closes the alert.
        Assert.False(Alert.isShow());
        Alert.ShowAlert("Sure?", "YES", "NO", () => answer = "yes", () => answer = "no");
        Play.Run("click Btn_Yes");
        Assert.Equal("yes", answer);
        // The one-button form calls back on OK and removes the prefab.
        Alert.ShowAlert("Done", () => answer = "ok");
        Play.Run("click Btn_OK");
        Assert.Equal("ok", answer);
        Assert.Null(Play.Find("AlertPrefab(Clone)"));
    }
}
