/*
 * Options window that switches music, the guide flag and the Japanese/English language. Music and
 * guide each appear as a pair of ON/Off objects of which exactly one is active. Clicking the
 * visible one swaps the pair and applies the opposite setting. Awake sets the pairs from
 * AudioManager and UserData after wiring the listeners, and a language change relabels this window
 * and the main menu and saves the choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionPanel : MonoBehaviour
{
    Transform thisTF;

    Toggle ToggleJP;
    GameObject goSoundOn;
    GameObject goSoundOff;
    GameObject goGuideOn;
    GameObject goGuideOff;
   
    void Awake()
    {
        thisTF = transform;

        thisTF.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(ButtonCloseClick);


        goSoundOn = thisTF.FindChild("ToggleSound/ON").gameObject;
        goSoundOn.GetComponent<Button>().onClick.AddListener(SoundOnClick);
        goSoundOff = thisTF.FindChild("ToggleSound/Off").gameObject;
        goSoundOff.GetComponent<Button>().onClick.AddListener(SoundOffClick);
        
        goGuideOn = thisTF.FindChild("ToggleGuide/ON").gameObject;
        goGuideOn.GetComponent<Button>().onClick.AddListener(GuideOnClick);
        goGuideOff = thisTF.FindChild("ToggleGuide/Off").gameObject;
        goGuideOff.GetComponent<Button>().onClick.AddListener(GuideOffClick);

        ToggleJP = thisTF.Find("Btn_JP").GetComponent<Toggle>();
        ToggleJP.onValueChanged.AddListener(ToggleLangChange);

        RefurbishLanguage();
        // Set after the listener is attached. If this changes the toggle's value it runs
        // ToggleLangChange, which re-applies the current language, saves it and relabels the main
        // menu.
        ToggleJP.isOn = Global.langType == LangType.jp;

        goSoundOn.SetActive(AudioManager.Instance.isMusic);
        goSoundOff.SetActive(!AudioManager.Instance.isMusic);

        // A stored guide value of 1 means on; any other value shows the Off object.
        goGuideOn.SetActive(UserData.GetGuide() == 1);
        goGuideOff.SetActive(!(UserData.GetGuide() == 1));
    }

    void RefurbishLanguage()
    {
        thisTF.FindChild("Text1").GetComponent<Text>().text = LangConfig.GetString(20201);
        thisTF.FindChild("Text2").GetComponent<Text>().text = LangConfig.GetString(20202);
        thisTF.FindChild("Text4").GetComponent<Text>().text = LangConfig.GetString(20203);
    }

    /// <summary>
    /// Runs when the ON object is clicked: turns music and UI sounds off and swaps to the Off
    /// object. The click sound plays before music is closed.
    /// </summary>
    void SoundOnClick()
    {
        AudioManager.PlayBtnSound();

        AudioManager.Instance.CloseMusic();
        AudioManager.Instance.isUiSound = false;
        goSoundOn.SetActive(false);
        goSoundOff.SetActive(true);
    }

    void SoundOffClick()
    {
        AudioManager.PlayBtnSound();

        AudioManager.Instance.OpenMusic();
        AudioManager.Instance.isUiSound = true;
        goSoundOn.SetActive(true);
        goSoundOff.SetActive(false);
    }

    void GuideOnClick()
    {
        Debug.Log("GuideOnClick() " + AudioManager.Instance);
        goGuideOn.SetActive(false);
        goGuideOff.SetActive(true);
        // Clicking the ON object saves 0, matching the == 1 test in Awake.
        UserData.SaveGuide(0);
        AudioManager.PlayBtnSound();
    }

    void GuideOffClick()
    {
        Debug.Log("GuideOffClick() " + AudioManager.Instance);
        goGuideOn.SetActive(true);
        goGuideOff.SetActive(false);
        UserData.SaveGuide(1);
        AudioManager.PlayBtnSound();
    }

    /// <summary>
    /// Reads ToggleJP.isOn rather than the value argument; the two agree inside onValueChanged. It
    /// needs MainMenuPanel.instance to be set because it relabels the main menu too.
    /// </summary>
    void ToggleLangChange(bool value)
    {
        AudioManager.PlayBtnSound();
        if (ToggleJP.isOn)
        {
            Global.langType = LangType.jp;
        }
        else
        {
            Global.langType = LangType.en;
        }

        RefurbishLanguage();
        MainMenuPanel.instance.RefurbishLanguage();
        // Stores the enum's integer value.
        UserData.SaveLang((int)Global.langType);
    }

    void ButtonCloseClick()
    {
        AudioManager.PlayBtnSound();
        Debug.Log("ButtonCloseClick()");
        Destroy(gameObject);
    }
}
