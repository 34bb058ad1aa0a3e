/*
 * Scripted checks of the item shop before a game, the gold shop and the banner ad. The item tests
 * read UserData.glod and the in-game status after starting. The gold shop test sets
 * Billing.answerPaid to choose the purchase outcome. The banner test runs a local AdServer on a
 * free port and reads both the player's output and the server's log.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopSelectsOneInvincibilityAtATimeAndStartChargesAndHandsOnTheItems()
    {
        Play.Start();
        UserData.glod = 500;
        Play.Run("click Btn_Start");
        Assert.Equal("INVINCIBLE 10", Play.Text("Panel_Props/3/TextName"));
        Assert.Equal("50", Play.Text("Panel_Props/3/Price"));
        Assert.Equal("500", Play.Text("Glod/Label"));

        // Choosing item 4 deselects item 3 and retitles ReadyInfo, and clicking 4 a second time
        // clears it.
        Play.Run("click Panel_Props/3", "click Panel_Props/4");
        Assert.Null(Play.Find("Panel_Props/3/Select"));
        Assert.NotNull(Play.Find("Panel_Props/4/Select"));
        Assert.Equal("INVINCIBLE 20", Play.Text("ReadyInfo/TextTitle"));
        Play.Run("click Panel_Props/4");
        Assert.Null(Play.Find("Panel_Props/4/Select"));
        // Item 2 is clicked twice and ends up deselected, while items 1 and 5 stay chosen.
        Play.Run("click Panel_Props/1", "click Panel_Props/2", "click Panel_Props/2", "click Panel_Props/5");
        Assert.NotNull(Play.Find("Panel_Props/1/Select"));
        Assert.Null(Play.Find("Panel_Props/2/Select"));

        Play.Run("click Panel_menu/Btn_Start", "wait 0.1");
        // The chosen items cost 30 and 120, which leaves 500 - 150 = 350. The game starts with one
        // pierce charge and God30.
        Assert.Equal(500 - 30 - 120, UserData.glod);
        Assert.NotNull(GameScene.instance);
        Assert.Equal(1, BallNowAddStatus.GetInstance().pierceCount);
        Assert.Equal(BallAddStatus.God30, BallNowAddStatus.GetInstance().ballAddStatus);
        Assert.Equal("30", Play.Text("TextLayers"));
        Assert.Equal("1", Play.Text("Panel/Text2"));
    }

    [Fact]
    public void TooLittleGoldOpensTheGoldShopWithAMessageThatClosesItself()
    {
        Play.Start();
        UserData.glod = 40;
        // Item 3 costs 50, more than the 40 held. So starting charges nothing and opens the gold
        // shop instead of the game.
        Play.Run("click Btn_Start", "click Panel_Props/3", "click Panel_menu/Btn_Start");
        Assert.Equal(40, UserData.glod);
        Assert.Null(Play.Find("ReadyPlayPanel(Clone)"));
        Assert.NotNull(Play.Find("BuyGoldPanel(Clone)"));
        Assert.Equal("Not enough gold.", Play.Text("AutoAlertPanel(Clone)/Text"));
        // The alert is expected to be gone after 2.5 seconds without any click.
        Play.Run("wait 2.5");
        Assert.Null(Play.Find("AutoAlertPanel(Clone)"));
        Play.Run("click Btn_Back");
        Assert.NotNull(Play.Find("ReadyPlayPanel(Clone)"));
        Play.Run("click Panel_menu/Btn_Back");
        Assert.NotNull(Play.Find("MainMenuPanel(Clone)"));
    }

    [Fact]
    public void GoldShopBuysThroughBillingAndOnlyAPaidAnswerAddsGold()
    {
        Play.Start();
        Play.Run("click Btn_Start", "click Glod/Button");
        Assert.Equal("BAG OF GOLD", Play.Text("Content/1/TextName"));
        Assert.Equal("$0.99", Play.Text("Content/1/Price"));
        Assert.Equal("600", Play.Text("Content/2/Count"));

        // Before answerPaid is set, the purchase leaves gold at 100 and the pending buy id empty.
        Play.Run("click Content/2");
        Assert.Equal(100, UserData.glod);
        Assert.Equal("The purchase was not paid.", Play.Text("AutoAlertPanel(Clone)/Text"));
        Assert.Equal(string.Empty, UserData.GetNowBuyId());

        Billing.answerPaid = true;
        Play.Run("click Content/2");
        // A paid answer adds item 2's 600 to 100, giving 700 in both UserData and the panel label.
        Assert.Equal(700, UserData.glod);
        Assert.Equal("700", Play.Text("BuyGoldPanel(Clone)/Glod/Label"));

        Global.langType = LangType.jp;
        Play.Run("click Btn_Back", "click Glod/Button");
        Assert.Equal("ゴールド箱", Play.Text("Content/2/TextName"));
        Assert.Equal("¥600", Play.Text("Content/2/Price"));
        // The language is set back to English so later tests see English text.
        Global.langType = LangType.en;
    }

    [Fact]
    public void BannerLoadsItsImageAndReportsTapAndClose()
    {
        StringWriter serverOut = new StringWriter();
        // Binding to port 0 lets the system pick a free port. The probe is then stopped so
        // AdServer can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        AdServer server = new AdServer(port, serverOut);
        try
        {
            Play.Start();
            Global.adServer = server.url;
            // The same seed is given before each menu load, which is expected to make both loads
            // show the same banner.
            UnityEngine.Random.InitState(14);
            WindowsManager.LoadWindow(WindowsManager.Windows.MainMenu);
            Play.Run("wait 0.1");
            Assert.Contains("Image [button] [image 600x100]", Play.Show("ADPanel"));
            // Tapping the image is expected to open the landing page under the server URL and
            // remove ADPanel.
            Play.Run("click ADPanel/Image", "wait 0.1");
            Assert.Contains("open url: " + server.url + "/landing", Play.Out.ToString());
            Assert.Null(Play.Find("ADPanel"));

            UnityEngine.Random.InitState(14);
            WindowsManager.LoadWindow(WindowsManager.Windows.MainMenu);
            Play.Run("wait 0.1", "click ADPanel/Button", "wait 0.1");
            // The close report may reach the server after the click returns, so its log is polled.
            Assert.True(Play.Until(() => serverOut.ToString().Contains("close report"), 1));
            Assert.Contains("tap report: uuid=", serverOut.ToString());
        }
        finally { server.Stop(); }
    }
}
