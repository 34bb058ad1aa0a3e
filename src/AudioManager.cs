/*
 * The first read of Instance creates one AudioManager on its own GameObject, which is kept across
 * scene loads. Awake then adds the AudioSource and reads the "Music" PlayerPrefs key, which is on
 * when missing. The static Play helpers all go through Instance, so any of them creates the object
 * on first use. Each helper loads its clip from Resources by path.
 */
using UnityEngine;

/// <summary>
/// One instance kept across scenes. isMusic is saved; UI sounds play one shot each while
/// isUiSound is set.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;

    public bool isMusic;
    public bool isUiSound;

    private AudioSource source;

    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AudioManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
        isMusic = PlayerPrefs.GetInt("Music", 1) == 1;
        // isUiSound is copied from the saved setting only here, at creation. OpenMusic and
        // CloseMusic do not touch it.
        isUiSound = isMusic;
        GameEngine.MusicSwitch(isMusic);
    }

    public void OpenMusic()
    {
        isMusic = true;
        // PlayerPrefs changes reach disk when PlayerPrefs.Save runs, as
        // GameManagers.ApplicationQuit does.
        PlayerPrefs.SetInt("Music", 1);
        GameEngine.MusicSwitch(true);
    }

    public void CloseMusic()
    {
        isMusic = false;
        PlayerPrefs.SetInt("Music", 0);
        GameEngine.MusicSwitch(false);
    }

    public static void PlayBtnSound()
    {
        Instance.Play("Sounds/Button");
    }

    public static void PlayGetItemSound()
    {
        Instance.Play("Sounds/GetItem");
    }

    public static void PlayMoveBallSound()
    {
        Instance.Play("Sounds/MoveBall");
    }

    public static void PlayOverSound()
    {
        Instance.Play("Sounds/Over");
    }

    private void Play(string clip)
    {
        if (isUiSound)
        {
            // Sound plays only while isUiSound is set, whatever isMusic says.
            source.PlayOneShot(Resources.Load<AudioClip>(clip));
        }
    }
}
