/*
 * Checks the help screen and the guided game. The first test opens and closes help topics and uses
 * topic 9's question to start a guided game, whose pause button reads EXIT and returns to the
 * menu. The second plays the guide's three prompts in order; each prompt empties once its move is
 * made and the next one then appears. It then checks that the guide switches itself off, is saved
 * as off, stays off for the next game, and returns when the option turns it back on.
 */
using UnityEngine;
using Xunit;

public class GuideTests
{
    /// <summary>
    /// The current prompt, empty between steps.
    /// </summary>
    private static string GuideText() { return Play.Text("MainGamePanel(Clone)/TextGuide"); }

    [Fact]
    public void HelpTopicsOpenAndCloseAndTopicNineOffersTheGuidedGame()
    {
        Play.Start();
        Play.Run("click Btn_TUTORIAL", "wait 0.1", "tapon 3");
        Assert.Equal("HOLES", Play.Text("InfoPanel/TextTitle"));
        Assert.Equal("A wall with holes needs both balls in holes.", Play.Text("InfoPanel/TextDescription"));
        // A tap near the corner, away from the panel, closes it.
        Play.Run("tap 10 10");
        Assert.Null(Play.Find("InfoPanel"));

        Play.Run("tapon 9");
        Assert.Equal("Play the tutorial game?", Play.Text("AlertPrefab(Clone)/Text_Content"));
        Play.Run("click Btn_No");
        // No closes both the question and the topic panel behind it.
        Assert.Null(Play.Find("AlertPrefab(Clone)"));
        Assert.Null(Play.Find("InfoPanel"));
        Play.Run("tapon 9", "click Btn_Yes", "wait 0.1");
        Assert.True(Guide.isGuide);
        Assert.NotNull(Guide.Instance);
        Assert.Equal("EXIT", Play.Text("ButtonPause/Text"));
        // In the guide the pause button leaves for the menu and clears isGuide.
        Play.Run("click ButtonPause", "wait 0.1");
        Assert.False(Guide.isGuide);
        Assert.NotNull(Play.Find("MainMenuPanel(Clone)"));

        Play.Run("click Btn_TUTORIAL", "wait 0.1", "click Btn_Back", "wait 0.1");
        Assert.NotNull(Play.Find("MainMenuPanel(Clone)"));
    }

    [Fact]
    public void GuideStepsThroughItsThreeStepsPassesItsWallsAndThenTurnsItselfOff()
    {
        Play.Start(guide: true);
        Play.StartGame();
        Assert.True(Guide.isGuide);
        Assert.True(Play.Until(() => GuideText() == "Move a ball onto an item."));
        // The red light marks cell 3 as the target of the first step.
        Assert.NotNull(Play.Find("Layers/0/Tiles/3/RedLight"));
        Vector3 walls = Play.Find("GameScene(Clone)/Layers").transform.position;
        // A drag to cell 5 instead of the marked cell is refused: ball A stays in cell 6 and the
        // walls do not move.
        Play.Run("drag " + Play.Cell(6) + " " + Play.Cell(5), "wait 1");
        Assert.Equal(6, GamerData.GetInstance().ballA.cellIndex);
        Assert.Equal(walls, Play.Find("GameScene(Clone)/Layers").transform.position);
        // The right move clears both the prompt and the light.
        Play.Run("drag " + Play.Cell(6) + " " + Play.Cell(3));
        Assert.Equal(string.Empty, GuideText());
        Assert.Null(Play.Find("Layers/0/Tiles/3/RedLight"));

        Assert.True(Play.Until(() => GuideText() == "Move both balls onto the marked cells."));
        Play.Run("drag " + Play.Cell(3) + " " + Play.Cell(5), "drag " + Play.Cell(7) + " " + Play.Cell(8));
        Assert.Equal(string.Empty, GuideText());

        Assert.True(Play.Until(() => GuideText() == "Drop one ball onto the other to merge them."));
        // Dropping the ball in 5 onto the one in 8 merges them.
        Play.Run("drag " + Play.Cell(5) + " " + Play.Cell(8));
        Assert.True(BallView.bc.isShow);
        Assert.True(Play.Until(() => !Guide.isGuide));
        Assert.Equal(0, UserData.GetGuide());
        // Until also stops on a game over, so the null check below proves layer 5 was reached
        // instead.
        Assert.True(Play.Until(() => GamerData.GetInstance().nowLayerIndex >= 5 || GameOverPanel.instance != null));
        Assert.Null(GameOverPanel.instance);

        SceneManager.LoadToScene(SceneManager.Scenes.MainMenu, WindowsManager.Windows.none);
        Play.StartGame();
        Assert.False(Guide.isGuide);
        SceneManager.LoadToScene(SceneManager.Scenes.MainMenu, WindowsManager.Windows.none);
        // Clicking the object named Off switches the guide on, as MenuTests shows by a saved 1.
        Play.Run("wait 0.1", "click Btn_option", "click ToggleGuide/Off", "click ButtonClose");
        Play.StartGame();
        Assert.True(Guide.isGuide);
    }
}
