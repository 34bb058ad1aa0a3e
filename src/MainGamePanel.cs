/*
 * Drives the in-game HUD. Awake caches the labels and subscribes to GamerData's score, layer and
 * item events and to BallNowAddStatus's status event. It then runs the item and status handlers
 * once so the HUD matches the current state before any event fires. OnDestroy removes every
 * handler so neither source calls into a destroyed panel. The pause button toggles the Pause
 * window, or leaves the tutorial when Guide.isGuide is set; the static Instance gives other code
 * access to ShowGuideText.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainGamePanel :MonoBehaviour {

    public static MainGamePanel Instance;

    private Transform thisTF;
    private Text LabelScore;//分数标签
    private Text LabelLayer;//当前层数
    private Text txtBallStatusCount; //球次数
    private Text TextGuide;
    private GameObject goTextGuideBG;

    /// <summary>
    /// Public, but Awake overwrites all four from Panel/Text1 and Panel/Text2, so any inspector
    /// assignment is replaced.
    /// </summary>
    public Text txtItem1;
    public Text txtItem2;
    public GameObject goItem1;
    public GameObject goItem2;

    private GameObject goBallBorder;

    void Awake()
    {
        Instance = this;
        
        thisTF = this.transform;
        thisTF.Find("ButtonPause").GetComponent<Button>().onClick.AddListener(ButtonPauseClick);

        thisTF.Find("BG").gameObject.SetActive(false);
        LabelScore = thisTF.FindChild("score/Label").GetComponent<Text>(); //分数文字
        LabelLayer = thisTF.FindChild("Layer/Label").GetComponent<Text>(); //当前层数
        txtBallStatusCount = thisTF.FindChild("TextLayers").GetComponent<Text>();
        TextGuide = thisTF.FindChild("TextGuide").GetComponent<Text>();
        goTextGuideBG = thisTF.Find("TextGuideBG").gameObject;

        txtBallStatusCount.gameObject.SetActive(false);
        goBallBorder = thisTF.Find("BallBorder").gameObject;
        goBallBorder.SetActive(false);

        if (Guide.isGuide)
        {
            this.thisTF.FindChild("ButtonPause/Text").GetComponent<Text>().text = LangConfig.GetString(20604);
        }
        else
        {
            this.thisTF.FindChild("ButtonPause/Text").GetComponent<Text>().text = LangConfig.GetString(20601);
        }
        this.thisTF.FindChild("score/t1").GetComponent<Text>().text = LangConfig.GetString(20602);
        this.thisTF.FindChild("Layer/t1").GetComponent<Text>().text = LangConfig.GetString(20603);


        Transform tfPanel = thisTF.Find("Panel");
        txtItem1 = tfPanel.Find("Text1").GetComponent<Text>();
        // Each count label's first child is its icon. Both are hidden together when the count is
        // below 1.
        goItem1 = txtItem1.transform.GetChild(0).gameObject;

        txtItem2 = tfPanel.Find("Text2").GetComponent<Text>();
        goItem2 = txtItem2.transform.GetChild(0).gameObject;

        // Unsubscribing first means this panel never holds the same handler twice on one event.
        GamerData.GetInstance().ScoreChangeEvent -= UpdateScore;
        GamerData.GetInstance().ScoreChangeEvent += UpdateScore;

        GamerData.GetInstance().LayerIndexChangeEvent -= UpdateLayer;
        GamerData.GetInstance().LayerIndexChangeEvent += UpdateLayer;

        GamerData.GetInstance().ItemChangeEvent -= AddItemHandler;
        GamerData.GetInstance().ItemChangeEvent += AddItemHandler;
        refurbishItemButton();

        // Called right after subscribing, so a God status that is already active when the HUD
        // opens shows its counter at once.
        BallNowAddStatus.GetInstance().BallAddStatusChange += BallAddStatusChangeHandler;
        BallAddStatusChangeHandler();

        TextGuide.text = string.Empty;
        goTextGuideBG.SetActive(false);

        if (Guide.isGuide)
        {
            // Tutorial mode starts by adding a Guide component, once all labels and subscriptions
            // are in place.
            gameObject.AddComponent<Guide>();//开启教程模式
        }

    }

    public void ShowGuideText(string str)
    {
        TextGuide.text = str;
        // A null or empty string hides the background, so ShowGuideText(string.Empty) clears the
        // guide box.
        goTextGuideBG.SetActive(!string.IsNullOrEmpty(str));
    }

    private void BallAddStatusChangeHandler()
    {
        if (BallNowAddStatus.GetInstance().ballAddStatus == BallAddStatus.God10 ||
            BallNowAddStatus.GetInstance().ballAddStatus == BallAddStatus.God20 ||
            BallNowAddStatus.GetInstance().ballAddStatus == BallAddStatus.God30)
        {
            // Whether the counter is active also records whether the count handler is subscribed.
            // The counter is shown and subscribed only on entering a God status, and hidden and
            // unsubscribed only on leaving one, so repeated status events never stack
            // subscriptions.
            if (!txtBallStatusCount.gameObject.activeInHierarchy)
            {
                txtBallStatusCount.gameObject.SetActive(true);

                BallNowAddStatus.GetInstance().BallAddStatusCountChange -= BallAddStatusCountChangeHandler;
                BallNowAddStatus.GetInstance().BallAddStatusCountChange += BallAddStatusCountChangeHandler;
                BallAddStatusCountChangeHandler();
            }
        }
        else
        {
            if (txtBallStatusCount.gameObject.activeInHierarchy)
            {
                txtBallStatusCount.gameObject.SetActive(false);
                BallNowAddStatus.GetInstance().BallAddStatusCountChange -= BallAddStatusCountChangeHandler;
            }
        }

    }

    private void BallAddStatusCountChangeHandler()
    {
        // Shows the uses left: for example, statusUseMaxCount 10 and statusUseCount 3 display 7.
        txtBallStatusCount.text = 
            (BallNowAddStatus.GetInstance().statusUseMaxCount - BallNowAddStatus.GetInstance().statusUseCount).ToString();

        // Each change pops the number from scale 0 to 1 over 0.3 s. SetUpdate(true) runs the tween
        // on unscaled time, so it still plays while Time.timeScale is 0.
        txtBallStatusCount.rectTransform.localScale = Vector2.zero;
        Tweener t = txtBallStatusCount.rectTransform.DOScale(Vector3.one, 0.3f);
        t.SetUpdate(true);
        t.SetEase(Ease.Linear);
    }

    private void MoveComplete()
    {
        Debug.Log("移动完毕事件");
    }

    private void AddItemHandler(ItemType type)
    {
        refurbishItemButton();
    }

    private void refurbishItemButton()
    {

        // A count below 1 clears the label and hides the icon; any other count is written out and
        // the icon is shown. For each item, exactly one branch runs for every int value.
        if (BallNowAddStatus.GetInstance().ignoreCount < 1)
        {
            txtItem1.text = string.Empty;
            goItem1.SetActive(false);
        }
        else if (BallNowAddStatus.GetInstance().ignoreCount > 0)
        {
            txtItem1.text = BallNowAddStatus.GetInstance().ignoreCount.ToString();
            goItem1.SetActive(true);
        }

        if (BallNowAddStatus.GetInstance().pierceCount < 1)
        {
            txtItem2.text = string.Empty;
            goItem2.SetActive(false);

        }
        else if (BallNowAddStatus.GetInstance().pierceCount > 0)
        {
            txtItem2.text = BallNowAddStatus.GetInstance().pierceCount.ToString();
            goItem2.SetActive(true);

        }
    }

    void UpdateScore()
    {
        LabelScore.text = GamerData.GetInstance().score.ToString();
    }

    void UpdateLayer()
    {
        LabelLayer.text = GamerData.GetInstance().nowLayerIndex.ToString();
    }

    private void BgClick()
    {
        if (GameScene.instance.isRun())
        {

        }
    }

    private void ButtonPauseClick()
    {
        Debug.Log("MainGamePanel::ButtonPauseClick()");

        // Does nothing unless GameScene reports the game as running; the button sound plays only
        // after this check.
        if (!GameScene.instance.isRun())
        {
            return;
        }

        AudioManager.PlayBtnSound();

        if (Guide.isGuide)
        {
            // In tutorial mode the button exits instead of pausing. The flag is cleared before
            // loading, so later games start outside the tutorial.
            Guide.isGuide = false;
            SceneManager.LoadToScene(SceneManager.Scenes.MainMenu, WindowsManager.Windows.none); //返回菜单
        }
        else
        {
            if (GameOverPanel.instance != null)  //如果已经结束了
            {
                return;
            }

            // PausePanel.instance doubles as the paused flag. When it is null, the Pause window
            // opens and the scene pauses; otherwise the panel is destroyed and the scene resumes.
            if (PausePanel.instance == null) //未暂停状态
            {
                WindowsManager.LoadWindow(WindowsManager.Windows.Pause);
                GameScene.instance.TryPause();
            }
            else  //已暂停状态
            {
                Destroy(PausePanel.instance.gameObject);
                GameScene.instance.TryContinue();
            }
        }
    }

    Vector3 getV(Transform tf, Vector3 v)
    {
        // Converts a screen point through the UI camera into tf's local space, then drops z.
        Vector3 v1 = UIManager.uiCamera.ScreenToWorldPoint(v);
        Vector3 v2 = tf.InverseTransformPoint(v1);

        return new Vector3(v2.x, v2.y, 0);
    }

    void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so the count handler is removed
        // here even if no God status was reached.
        GamerData.GetInstance().ScoreChangeEvent -= UpdateScore;
        GamerData.GetInstance().LayerIndexChangeEvent -= UpdateLayer;
        GamerData.GetInstance().ItemChangeEvent -= AddItemHandler;
        BallNowAddStatus.GetInstance().BallAddStatusChange -= BallAddStatusChangeHandler;
        BallNowAddStatus.GetInstance().BallAddStatusCountChange -= BallAddStatusCountChangeHandler;
    }
}
