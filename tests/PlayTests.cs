/*
 * End-to-end gameplay tests that drive scripted touches, taps, drags and clicks through Play.Run
 * against a fixed wall layout given to Play.WithWalls. They check the outcome on the GamerData and
 * BallNowAddStatus singletons and on the visible UI text. Each test calls Play.Start, then plays
 * inside the WithWalls callback. PassWalls and GameOverAt wait in game time for walls to pass or
 * for the game to end. The item and game-over tests edit the LayerData they passed in between
 * waits, and each edit is expected to change the walls that arrive afterwards.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Both properties call GetInstance on every access, so each assertion reads whatever instance
    /// is current at that moment.
    /// </summary>
    private static GamerData Data { get { return GamerData.GetInstance(); } }
    private static BallNowAddStatus Status { get { return BallNowAddStatus.GetInstance(); } }

    private static void PassWalls(int count)
    {
        // The target is fixed before the wait begins. For example, at layer 3 with count 2, the
        // wait ends once nowLayerIndex reaches 5.
        int target = Data.nowLayerIndex + count;
        // Until returns once either condition holds, so a game over cannot stall the wait. The
        // Assert.Null that follows tells the two outcomes apart.
        Assert.True(Play.Until(() => Data.nowLayerIndex >= target || GameOverPanel.instance != null));
        Assert.Null(GameOverPanel.instance);
    }

    [Fact]
    public void BallsDragMergeSplitAndMoveByTapWhileWallsComeAndCount()
    {
        Play.Start();
        Play.WithWalls(Play.Wall(), () =>
        {
            Play.StartGame();
            Assert.NotNull(Play.Find("Layers/0"));
            // Touch 0 starts on ball A's cell 6 and moves to cell 5. While the finger is held, a
            // BallOver(Clone) object is expected at locCellPositions[4], one below the cell
            // number.
            Play.Run("touch 0 began " + Play.Cell(6), "touch 0 moved " + Play.Cell(5));
            Assert.Equal(BallView.locCellPositions[4], Play.Find("BallOver(Clone)").transform.position);
            // Lifting the finger removes that object and commits ball A to cell 5.
            Play.Run("touch 0 ended " + Play.Cell(5));
            Assert.Null(Play.Find("BallOver(Clone)"));
            Assert.Equal(5, Data.ballA.cellIndex);

            // Dragging from cell 5 onto cell 7 is expected to show BallView.bc, hide BallView.ba
            // and put ballC on cell 7.
            Play.Run("drag " + Play.Cell(5) + " " + Play.Cell(7));
            Assert.True(BallView.bc.isShow);
            Assert.False(BallView.ba.isShow);
            Assert.Equal(7, Data.ballC.cellIndex);

            // A second finger drags from cell 7 to cell 8 while touch 0 still holds cell 7.
            // Afterwards ballA stays on 7 and ballB lands on 8.
            Play.Run("touch 0 began " + Play.Cell(7), "touch 1 began " + Play.Cell(7), "touch 1 moved " + Play.Cell(8),
                "touch 1 ended " + Play.Cell(8), "touch 0 ended " + Play.Cell(7));
            Assert.False(BallView.bc.isShow);
            Assert.Equal(7, Data.ballA.cellIndex);
            Assert.Equal(8, Data.ballB.cellIndex);

            Play.Run("tap " + Play.Cell(12));
            Assert.Equal(12, Data.ballB.cellIndex);

            // After this drag back onto 7, one passing wall is expected to bring the balls to
            // cells 6 and 8, with layer label 1 and score 200.
            Play.Run("drag " + Play.Cell(12) + " " + Play.Cell(7));
            Assert.True(BallView.bc.isShow);
            PassWalls(1);
            Assert.False(BallView.bc.isShow);
            Assert.Equal(6, Data.ballA.cellIndex);
            Assert.Equal(8, Data.ballB.cellIndex);
            Assert.Equal("1", Play.Text("Layer/Label"));
            Assert.Equal("200", Play.Text("score/Label"));
        });
    }

    [Fact]
    public void SolidTileEndsTheGameUnlessAPierceChargeIsHeld()
    {
        Play.Start();
        Play.WithWalls(Play.Wall((6, TileType.Solid)), () =>
        {
            // Here the first solid wall passes and the pierce count drops to 0, blanking
            // Panel/Text2. The next wall then ends the game with nowLayerIndex left at 1.
            Play.StartGame(1);
            PassWalls(1);
            Assert.Equal(0, Status.pierceCount);
            Assert.Equal("", Play.Text("Panel/Text2"));
            Assert.True(Play.Until(() => GameOverPanel.instance != null));
            Assert.Equal(1, Data.nowLayerIndex);
            Assert.False(GameScene.instance.isRun());
        });
    }

    [Fact]
    public void HolesNeedBothBallsUnlessAnIgnoreChargeIsHeld()
    {
        Play.Start();
        LayerData holes = Play.Wall((6, TileType.Dong), (7, TileType.Dong), (1, TileType.Solid));
        Play.WithWalls(holes, () =>
        {
            // StartGame(2) is expected to begin with one ignore charge, shown as 1 in Panel/Text1.
            Play.StartGame(2);
            Assert.Equal("1", Play.Text("Panel/Text1"));
            Assert.True(Play.Until(() => Play.Find("Layers/1") != null));
            // While the charge is held, layer 0 has no Lock on tile 1. Once it is spent, layer 1
            // shows a Lock on solid tile 1 but none on hole 6.
            Assert.Null(Play.Find("Layers/0/Tiles/1/Lock"));
            PassWalls(1);
            Assert.Equal(0, Status.ignoreCount);
            Assert.Equal("", Play.Text("Panel/Text1"));
            Assert.NotNull(Play.Find("Layers/1/Tiles/1/Lock"));
            Assert.Null(Play.Find("Layers/1/Tiles/6/Lock"));
            PassWalls(1);
            // With the ignore charge gone, moving a ball off cell 7 is expected to end the game at
            // the next wall.
            Play.Run("drag " + Play.Cell(7) + " " + Play.Cell(8));
            Assert.True(Play.Until(() => GameOverPanel.instance != null));
        });
    }

    [Fact]
    public void ItemTilesGiveGoldScoreChargesSlowAndInvincibility()
    {
        Play.Start();
        LayerData wall = Play.Wall((6, TileType.Glod), (7, TileType.Score));
        Play.WithWalls(wall, () =>
        {
            Play.StartGame();
            PassWalls(1);
            Assert.Equal(1, Data.glod);
            // This is 200 for the wall plus 500 from the Score tile.
            Assert.Equal(200 + 500, Data.score);
            Assert.Contains("analytics: GetItem Glod", Play.Out.ToString());

            // The same LayerData object is edited between waits, and each edit is expected to
            // shape the next wall that arrives.
            wall.allTiles[5].type = TileType.pierce;
            wall.allTiles[6].type = TileType.Ignore;
            PassWalls(1);
            Assert.Equal("1", Play.Text("Panel/Text1"));
            Assert.Equal("1", Play.Text("Panel/Text2"));

            wall.allTiles[5].type = TileType.Slow;
            // This solid tile meets the pierce charge gained on the previous wall. Passing it
            // empties Panel/Text2 and the game goes on.
            wall.allTiles[6].type = TileType.Solid;
            int speed = LayerMoveCtrl.GetInstance().speed;
            PassWalls(1);
            Assert.Equal(speed - 10, LayerMoveCtrl.GetInstance().speed);
            Assert.Equal("", Play.Text("Panel/Text2"));

            wall.allTiles[5].type = TileType.God10;
            wall.allTiles[6].type = TileType.Null;
            PassWalls(1);
            Assert.Equal(BallAddStatus.God10, Status.ballAddStatus);
            // TextLayers reads 9 after one wall under God10. It reads 8 after the next wall, which
            // carries two solid tiles without ending the game.
            Assert.Equal("9", Play.Text("TextLayers"));
            Assert.NotNull(Play.Find("BallA(Clone)/Effect/God(Clone)"));

            wall.allTiles[5].type = TileType.Solid;
            wall.allTiles[6].type = TileType.Solid;
            PassWalls(1);
            Assert.Equal("8", Play.Text("TextLayers"));
        });
    }

    [Fact]
    public void PauseStopsTimeAndInputThenContinuesOrGoesToTheMenu()
    {
        Play.Start();
        Play.WithWalls(Play.Wall(), () =>
        {
            Play.StartGame();
            Play.Run("click ButtonPause");
            Assert.Equal("CONTINUE", Play.Text("ButtonTry/Text"));
            // While timeScale is 0, neither the drag nor a one-second wait may move the walls or
            // take ball A off cell 6.
            Assert.Equal(0, Time.timeScale);
            Vector3 walls = Play.Find("GameScene(Clone)/Layers").transform.position;
            Play.Run("drag " + Play.Cell(6) + " " + Play.Cell(5), "wait 1");
            Assert.Equal(walls, Play.Find("GameScene(Clone)/Layers").transform.position);
            Assert.Equal(6, Data.ballA.cellIndex);
            Play.Run("click ButtonTry", "wait 0.1");
            Assert.Null(PausePanel.instance);
            Assert.Equal(1, Time.timeScale);
            // Going to the main menu from the pause panel is expected to restore timeScale to 1,
            // as continuing does.
            Play.Run("click ButtonPause", "click ButtonMain", "wait 0.1");
            Assert.NotNull(Play.Find("MainMenuPanel(Clone)"));
            Assert.Equal(1, Time.timeScale);
        });
    }

    [Fact]
    public void GameOverSavesAndSubmitsTheRecordAddsGoldAndOffersRetryAndMenu()
    {
        Play.Start();
        LayerData wall = Play.Wall((6, TileType.Glod));
        Play.WithWalls(wall, () =>
        {
            Play.StartGame();
            // Gold is set after StartGame, so the Glod tiles on the two walls take it from 100 to
            // the saved 102.
            UserData.glod = 100;
            PassWalls(2);
            wall.allTiles[6].type = TileType.Solid;
            Assert.True(Play.Until(() => GameOverPanel.instance != null));
            // Two walls at 200 each give 400. As a new record, the layer count and score are
            // written to maxLayer and maxScore.
            Assert.Equal("2", Play.Text("Panel_GameOver/LabelDis"));
            Assert.Equal("400", Play.Text("Panel_GameOver/LabelScore"));
            Assert.Equal("NEW RECORD", Play.Text("NewRecord/Text"));
            Assert.Equal(2, PlayerPrefs.GetInt("maxLayer"));
            Assert.Equal(400, PlayerPrefs.GetInt("maxScore"));
            Assert.Equal(102, PlayerPrefs.GetInt("Glod"));
            Assert.Equal(1, AchievementManager.GetInstance().GetProgress("c"));
            Play.Run("click BtnRankGoogle");
            Assert.Contains("HighScore: 400", Play.Out.ToString());
            Assert.Contains("MaxLayers: 2", Play.Out.ToString());
            Play.Run("click ButtonTry", "wait 0.1");
            Assert.NotNull(Play.Find("ReadyPlayPanel(Clone)"));
            Assert.Equal("2", Play.Text("Layer/Label"));

            // The retry plays with allTiles[6] still solid and is expected to end without a
            // NewRecord object.
            Play.StartGame();
            Assert.True(Play.Until(() => GameOverPanel.instance != null));
            Assert.Null(Play.Find("NewRecord"));
            Play.Run("click ButtonMain", "wait 0.1");
            Assert.NotNull(Play.Find("MainMenuPanel(Clone)"));
        });
    }

    /// <summary>From the main menu, a game whose ball A hits a solid tile after the given walls.</summary>
    private static void GameOverAt(LayerData wall, int layers)
    {
        // Cell index 5 is cleared so the run lasts until nowLayerIndex reaches layers. Only then
        // is it made solid, so the game ends at exactly that distance, which LabelDis must show.
        wall.allTiles[5].type = TileType.Null;
        Play.StartGame();
        Assert.True(Play.Until(() => Data.nowLayerIndex >= layers, 200));
        wall.allTiles[5].type = TileType.Solid;
        Assert.True(Play.Until(() => GameOverPanel.instance != null));
        Assert.Equal(layers.ToString(), Play.Text("Panel_GameOver/LabelDis"));
    }

    [Fact]
    public void FeedbackPromptOpensOnceAfterFiftyLayers()
    {
        Play.Start();
        LayerData wall = Play.Wall();
        Play.WithWalls(wall, () =>
        {
            GameOverAt(wall, 50);
            // Fifty layers are not enough to open the prompt, while the next run of fifty-one is.
            Assert.Null(Play.Find("FeedbackPanel(Clone)"));
            Play.Run("click ButtonMain", "wait 0.1");
            GameOverAt(wall, 51);
            Assert.Equal("RATE", Play.Text("BtnLike/Text"));
            int gold = UserData.glod;
            // Rating is expected to add 3 gold, open the store page through Play.Out and close the
            // panel.
            Play.Run("click BtnLike");
            Assert.Equal(gold + 3, UserData.glod);
            Assert.Contains("open url: https://play.google.com/store/apps/details", Play.Out.ToString());
            Assert.Null(Play.Find("FeedbackPanel(Clone)"));

            // Past the prompt's 20-minute pause, so only the saved answer keeps it shut.
            Play.Run("wait 1201", "click ButtonMain", "wait 0.1");
            GameOverAt(wall, 51);
            Assert.Null(Play.Find("FeedbackPanel(Clone)"));
        });
    }
}
