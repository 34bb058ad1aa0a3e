/*
 * Runs the game's one-time start-up and per-frame timer tick. Awake loads the config tables before
 * the prefab caches, layers and achievement manager that read them. Start then sets up user data,
 * and Update passes each frame's delta to TimerManager.
 */
using UnityEngine;

public static class GameController
{
    private static bool bAwaked = false;

    public static void Awake()
    {
        // The guard stops the tables from loading twice, since their Init methods use
        // Hashtable.Add; UIManager.AddRoot below still runs on every call.
        if (!bAwaked)
        {
            bAwaked = true;

            TilesConfig.Init();
            ItemConfig.Init();

            //加载关卡数据
            LayerRanConfig.Init();
            LayersRandomConfig.Init();

            BallConfig.Init();
            LangConfig.Init();

			GlodConfig.Init();

			TutorialConfig.Init ();
            AchievementConfig.Init();

			SpeedConfig.Init ();

			LayerCreater.init ();
            // Must follow TilesConfig.Init and BallConfig.Init, because the prefab caches are
            // built from their ID lists.
            GamerCacher.LoadRes();
            AchievementManager.GetInstance().Init();

            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
			LayerType.init();
        }
		UIManager.AddRoot();
    }

    private static bool bStarted = false;
    private static float deltaTime = 0.0f;
    public static void Start()
    {
        if (!bStarted)
        {
            bStarted = true;
            UserData.Init();
            // The first scene gets no OnLevelWasLoaded, so its windows open here.
            SceneManager.OnSceneLoaded();
        }
    }

    public static void Update()
    {
        deltaTime = Time.deltaTime;
        TimerManager.Update(deltaTime);
    }

    public static void LateUpdate()
    {
        
    }
}
