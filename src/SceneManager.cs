using UnityEngine;

/// <summary>
/// The game's own scene switching: LoadToScene remembers the scene and the window to open there,
/// and OnSceneLoaded opens what that scene shows once it is built.
/// </summary>
public static class SceneManager
{
    public enum Scenes
    {
        MainMenu,
        Game,
        Tutorial,
    }

    private static Scenes nowScene = Scenes.MainMenu;
    private static WindowsManager.Windows nowWindow = WindowsManager.Windows.none;

    public static void LoadToScene(Scenes scene, WindowsManager.Windows window)
    {
        nowScene = scene;
        nowWindow = window;
        Application.LoadLevel(scene.ToString());
    }

    public static void OnSceneLoaded()
    {
        switch (nowScene)
        {
            case Scenes.MainMenu:
                // With no remembered window the main menu opens, under the terms of use at first
                // launch.
                if (nowWindow == WindowsManager.Windows.none)
                {
                    WindowsManager.LoadWindow(WindowsManager.Windows.MainMenu);
                    if (UserData.GetIsFirst())
                    {
                        WindowsManager.LoadWindow(WindowsManager.Windows.TermsUse);
                    }
                }
                else
                {
                    WindowsManager.LoadWindow(nowWindow);
                }
                break;
            case Scenes.Tutorial:
                WindowsManager.LoadWindow(WindowsManager.Windows.Help);
                break;
            case Scenes.Game:
                // GameScene runs GamerData.Init in its Awake, so the in-game panel opens after it.
                new GameObject("GameScene").AddComponent<GameScene>();
                WindowsManager.LoadWindow(WindowsManager.Windows.MainGame);
                break;
        }
        nowWindow = WindowsManager.Windows.none;
    }
}
