/*
 * Forwards Unity's lifecycle callbacks to GameController and SceneManager, and once a second turns
 * the counted frames into an FPS text.
 */
using UnityEngine;

public class GameEngine : MonoBehaviour
{
    int count = 0;
    private float deltaTime = 0.0f;
    string fpsString;
    void Awake()
    {
        GameController.Awake();
    }

    void Start()
    {
        GameController.Start();
    }

    void Update()
    {
        GameController.Update();
		deltaTime += Time.deltaTime;
		count ++;
		// With 60 frames over 1.002 s this gives 59.88 fps and 16.70 ms, and both counters reset
		// for the next window.
		if (deltaTime >= 1.0f) 
		{
			fpsString = string.Format("{0:F} fps, {1:F} ms",  count / deltaTime,  deltaTime / count * 1000.0f);
			deltaTime = 0;
			count = 0;
		}
    }

    void OnLevelWasLoaded(int level)
    {
        Debug.Log("GameEngine:OnLevelWasLoaded()");
		SceneManager.OnSceneLoaded ();
    }

    void OnApplicationPause(bool paused)
    {
    }

	void OnApplicationFocus(bool paused)
	{
	}

    void OnApplicationQuit()
    {
        Debug.Log("GameEngine:OnApplicationQuit()");
        GameManagers.ApplicationQuit();
    }

    public static void MusicSwitch(bool flag)
    {
        // AudioListener.volume is global, so this mutes or restores all game audio at once.
        AudioListener.volume = flag ? 1 : 0;
    }

}
