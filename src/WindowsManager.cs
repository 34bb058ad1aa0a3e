using UnityEngine;

/// <summary>
/// Opens a window: its view goes under the UI root and gets its panel component.
/// </summary>
public static class WindowsManager
{
    public enum Windows
    {
        none,
        MainMenu,
        Option,
        Ready,
        Hight,
        achievements,
        BuyGold,
        Pause,
        GameOver,
        MainGame,
        TermsUse,
        Help,
    }

    public static void LoadWindow(Windows window)
    {
        switch (window)
        {
            case Windows.MainMenu: Open<MainMenuPanel>("MainMenuPanel"); break;
            case Windows.Option: Open<OptionPanel>("OptionPanel"); break;
            case Windows.Ready: Open<ReadyPlayPanel>("ReadyPlayPanel"); break;
            case Windows.Hight: Open<HighScorePanel>("HighScorePanel"); break;
            case Windows.achievements: Open<AchievementPanel>("AchievementPanel"); break;
            case Windows.BuyGold: Open<BuyGoldPanel>("BuyGoldPanel"); break;
            case Windows.Pause: Open<PausePanel>("PausePanel"); break;
            case Windows.GameOver: Open<GameOverPanel>("GameOverPanel"); break;
            case Windows.MainGame: Open<MainGamePanel>("MainGamePanel"); break;
            case Windows.TermsUse: Open<TermsUsePanel>("TermsUsePanel"); break;
            case Windows.Help:
                // The help board is the 3D part: the camera and the topics HelpPanel raycasts to.
                UIManager.AddUI3D("HelpPanel");
                Open<HelpPanel>("HelpPanel");
                break;
        }
    }

    private static void Open<T>(string file) where T : Component
    {
        UIManager.AddUI2D(file).AddComponent<T>();
    }
}
