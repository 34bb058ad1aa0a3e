/*
 * Drives the main menu. Awake wires the start, option and menu-panel buttons, sometimes opens an
 * ad panel, and fills the button labels from LangConfig. Most buttons play the click sound and
 * open another window through WindowsManager, and some destroy the menu as they do. The store
 * button opens an external page. The ad flow is a chain of coroutines: ShowAD shows the panel and
 * starts LoadAD, which fetches JSON, stores the first item and its uuid, and starts LoadIMG to put
 * the image on the panel. Clicking the image or the close button hides the panel and, once an item
 * is stored, reports the action to the ad server.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class MainMenuPanel : MonoBehaviour
{
    /// <summary>
    /// Static handle so other panels can refresh this menu's labels; each new instance's Awake
    /// overwrites it.
    /// </summary>
    public static MainMenuPanel instance;
    private Transform thisTF;

    private WindowsManager.Windows willToWin;



    private Image adImg;
    private Button adBtn;
    /// <summary>
    /// Set together with item by LoadAD on a successful response.
    /// </summary>
    private string uuid;
    /// <summary>
    /// Stays null until LoadAD succeeds, which is what LinkClick and AdCloseClick test before
    /// reporting anything.
    /// </summary>
    private JsonData item;
    private Transform adPanelTF;


    private Texture2D t2d;

    #region Public Methods

    static bool isFirstLoadMain = true;

    void Awake()
    {
        instance = this;
        thisTF = transform;
        thisTF.Find("Btn_Start").GetComponent<Button>().onClick.AddListener(ButtonStartClick);
        thisTF.Find("Btn_option").GetComponent<Button>().onClick.AddListener(ButtonOptionClick);

        
		Transform tfPanel = thisTF.Find("Panel_menu");
		tfPanel.Find("Btn_HighScore").GetComponent<Button>().onClick.AddListener(ButtonHighClick);
		tfPanel.Find("Btn_TUTORIAL").GetComponent<Button>().onClick.AddListener(ButtonHelpClick);
		tfPanel.Find("Btn_QUITGAME").GetComponent<Button>().onClick.AddListener(ButtonMoreGameClick);
        tfPanel.Find("Btn_ACHIEVEMENTS").GetComponent<Button>().onClick.AddListener(Btn_ACHIEVEMENTSClick);


        // Random.Range with int bounds excludes the upper bound, so this draws 0..99. The test
        // holds for 21 of the 100 values, about a 21% chance of showing the ad on each menu load.
        if (UnityEngine.Random.Range(0, 100) <= 20)
        {
            ShowAD();
        }
        RefurbishLanguage();
    }

    /// <summary>
    /// Re-reads the localized strings for the menu buttons. It is called from Awake and again by
    /// the option panel after a language switch.
    /// </summary>
    public void RefurbishLanguage()
    {
        thisTF.FindChild("Btn_Start/Text").GetComponent<Text>().text = LangConfig.GetString(5);
        thisTF.FindChild("Btn_option/Text").GetComponent<Text>().text = LangConfig.GetString(20200);
        Transform tfPanel = thisTF.Find("Panel_menu");
        tfPanel.FindChild("Btn_HighScore/Text").GetComponent<Text>().text = LangConfig.GetString(20102);
        tfPanel.FindChild("Btn_TUTORIAL/Text").GetComponent<Text>().text = LangConfig.GetString(20103);
        tfPanel.FindChild("Btn_ACHIEVEMENTS/Text").GetComponent<Text>().text = LangConfig.GetString(20101);
    }
    #endregion

    #region Private Methods

    void ButtonOptionClick()
    {
        AudioManager.PlayBtnSound();
        WindowsManager.LoadWindow(WindowsManager.Windows.Option);
    }

    void ButtonStartClick()
    {
        AudioManager.PlayBtnSound();
        WindowsManager.LoadWindow(WindowsManager.Windows.Ready);
        // Destroyed after LoadWindow so the ready window replaces this menu rather than stacking
        // above it.
        Destroy(gameObject);
    }


    void ButtonHighClick()
    {
        AudioManager.PlayBtnSound();
        willToWin = WindowsManager.Windows.Hight;
        WindowsManager.LoadWindow(willToWin);
        Destroy(gameObject);
    }

    void ButtonHelpClick()
    {
        AudioManager.PlayBtnSound();
        SceneManager.LoadToScene(SceneManager.Scenes.Tutorial, WindowsManager.Windows.none);
    }
    void Btn_ACHIEVEMENTSClick()
    {
        AudioManager.PlayBtnSound();
        willToWin = WindowsManager.Windows.achievements;
        WindowsManager.LoadWindow(willToWin);
        Destroy(gameObject);
    }

    void ButtonMoreGameClick()
    {
        AudioManager.PlayBtnSound();
        string url = string.Empty;
        // Any platform other than Android gets the second store address.
        if (Global.isAndroid)
        {
            url = "https://play.google.com/store/apps/developer?id=AlleVan,Inc.";
        }
        else
        {
            url = "itms-apps://itunes.apple.com/jp/artist/allevan-inc./id891584645";
        }
        Application.OpenURL(url);
    }

    /// <summary>
    /// Public so it can be triggered outside Awake; each call adds another listener to the image
    /// and close buttons, so listeners accumulate across calls.
    /// </summary>
    public void ShowAD()
    {
        adPanelTF = thisTF.Find("ADPanel");
        adPanelTF.gameObject.SetActive(true);
        adImg = adPanelTF.Find("Image").GetComponent<Image>();
        adImg.GetComponent<Button>().onClick.AddListener(LinkClick);
        adBtn = adPanelTF.Find("Button").GetComponent<Button>();
        adBtn.onClick.AddListener(AdCloseClick);
        StartCoroutine(LoadAD());
    }

    /// <summary>
    /// Hides the panel first. Only if LoadAD has stored an item does it open the link, and only
    /// when the link passes IsOpenableLink. It reports the click with r=1 whether or not the link
    /// was opened.
    /// </summary>
    void LinkClick()
    {
        Debug.Log("LinkClick() " + item);
        AudioManager.PlayBtnSound();
        adPanelTF.gameObject.SetActive(false);
        if (item != null)
        {
            string link = item["link_url"].ToString();
            if (IsOpenableLink(link))
            {
                Application.OpenURL(link);
            }
            StartCoroutine(SubmitAdOperation(Global.adServer + "/api-server/api/dtb_ad/adst/uuid=" + uuid + "&r=1"));
        }
    }

    /// <summary>
    /// Accepts only absolute URIs whose scheme is http, https or itms-apps. A relative path fails
    /// TryCreate, and schemes such as mailto or file return false, so they never reach
    /// Application.OpenURL.
    /// </summary>
    private static bool IsOpenableLink(string link)
    {
        System.Uri uri;
        if (!System.Uri.TryCreate(link, System.UriKind.Absolute, out uri))
        {
            return false;
        }
        string scheme = uri.Scheme.ToLowerInvariant();
        return scheme == System.Uri.UriSchemeHttp || scheme == System.Uri.UriSchemeHttps || scheme == "itms-apps";
    }

    /// <summary>
    /// Same shape as LinkClick but reports r=2 and opens nothing; closing before the ad data
    /// arrives sends no report.
    /// </summary>
    void AdCloseClick()
    {
        Debug.Log("AdCloseClick() " + item);
        AudioManager.PlayBtnSound();
        adPanelTF.gameObject.SetActive(false);
        if (item != null)
        {
            StartCoroutine(SubmitAdOperation(Global.adServer + "/api-server/api/dtb_ad/adst/uuid=" + uuid + "&r=2"));
        }
    }

    /// <summary>
    /// Fire-and-forget report: the response body is ignored and a failure shows only as the missing
    /// OK log.
    /// </summary>
    IEnumerator SubmitAdOperation(string url)
    {
        Debug.Log("SubmitAdOperation() " + url);
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.error == null)
            {
                Debug.Log("SubmitAdOperation() " + url + "  OK");
            }
        }
    }

    IEnumerator LoadAD()
    {
        string strLang = string.Empty;
        if (Global.langType == LangType.en)
        {
            strLang = "en";
        }
        else
        {
            strLang = "ja";
        }
        // The query carries the screen size in pixels and a two-letter language; every language
        // other than English is sent as ja.
        string url = Global.adServer + "/api-server/api/dtb_ad/ad/pkg=com.allevan.sazanami&dt=1&ori=2&w=" + Screen.width + "&h=" + Screen.height + "&l=" + strLang;

        Debug.Log(url);
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.error == null)
            {
                // If the player closed the panel while the request was in flight, the response is
                // dropped and item stays null, so later clicks report nothing.
                if (adPanelTF.gameObject.activeInHierarchy)
                {
                    Debug.Log(www.text);
                    string str = www.text;
                    JsonData dataObject = LitJson.JsonMapper.ToObject(str);
                    // Only err_code "0" with at least one item counts as success. The first entry
                    // of items is used.
                    if (dataObject["err_code"].ToString() == "0" && dataObject["data"]["items"].Count > 0)
                    {
                        JsonData data = dataObject["data"];
                        JsonData items = data["items"];
                        item = items[0];
                        uuid = data["uuid"].ToString();

                        Debug.Log(uuid);
                        Debug.Log(item["img_url"].ToString());

                        // The image download starts only after item is set, because LoadIMG reads
                        // the sprite size from item.
                        StartCoroutine(LoadIMG(item["img_url"].ToString()));
                    }
                }
            }
        }
    }

    IEnumerator LoadIMG(string url)
    {
        Debug.Log(url);
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.error == null)
            {
                t2d = www.texture;
                // The sprite rectangle runs from the origin to img_width by img_height from the ad
                // item, not from the texture. InvariantCulture makes a value like 320.5 parse the
                // same under any device locale.
                Rect rect = new Rect(0, 0, float.Parse(item["img_width"].ToString(), System.Globalization.CultureInfo.InvariantCulture), float.Parse(item["img_height"].ToString(), System.Globalization.CultureInfo.InvariantCulture));
                // A pivot of (0,0) is the sprite's bottom-left corner.
                Sprite sp = Sprite.Create(t2d, rect, new Vector2(0, 0));
                adImg.sprite = sp;
            }
        }
    }


    #endregion
}
