/*
 * Runs the whole end-of-run screen in Awake. It shows the run's layer and score from GamerData and
 * adds the run's gold to UserData. When the layer beats UserData.maxLayer, it reveals and animates
 * the NewRecord marker, saves the layer and score, and submits both through GameCenterInterface.
 * It may then spawn a FeedbackPanel under a fresh UIRoot, update achievements and play the over
 * sound. The static instance lets MainGamePanel see that the game has ended, and OnDestroy clears
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public class GameOverPanel : MonoBehaviour {
    public static GameOverPanel instance;
	private Transform thisTF;
	private GameObject goNewRecord;
	private GameObject rootUI;

	/// <summary>
	/// Static, so it survives this panel being destroyed and rebuilt between games; 0 means no
	/// prompt has been shown since startup.
	/// </summary>
	private static float showFeedbackTime = 0;

	void Awake()
	{
        instance = this;
		thisTF = transform.Find("Panel");
		Transform tPGameOver = thisTF.Find("Panel_GameOver");

		tPGameOver.Find("LabelDis").GetComponent<Text>().text = GamerData.GetInstance().nowLayerIndex.ToString();
		tPGameOver.Find("LabelScore").GetComponent<Text>().text = GamerData.GetInstance().score.ToString();

		goNewRecord = tPGameOver.Find("NewRecord").gameObject;

		tPGameOver.FindChild("NewRecord/Text").GetComponent<Text>().text = LangConfig.GetString(4);
		tPGameOver.FindChild("t2").GetComponent<Text>().text = LangConfig.GetString(20602);
		tPGameOver.FindChild("t3").GetComponent<Text>().text = LangConfig.GetString(20603);

		thisTF.Find("ButtonTry").GetComponent<Button>().onClick.AddListener(BtnRetryClick);
		thisTF.Find("ButtonMain").GetComponent<Button>().onClick.AddListener(BtnManMenuClick);
		thisTF.FindChild("ButtonTry/Text").GetComponent<Text>().text = LangConfig.GetString(20501);
		thisTF.FindChild("ButtonMain/Text").GetComponent<Text>().text = LangConfig.GetString(20502);	

		thisTF.Find("BtnRankIOS").GetComponent<Button>().onClick.AddListener(RankClick);
		thisTF.Find("BtnRankGoogle").GetComponent<Button>().onClick.AddListener(RankClick);

		// Only one leaderboard button stays visible: the iOS one on iOS and the Google one
		// everywhere else. Both are wired to the same handler.
		if (Global.isIOS)
		{
			
			thisTF.Find("BtnRankGoogle").gameObject.SetActive(false);
			thisTF.FindChild("BtnRankIOS/Text").GetComponent<Text>().text = LangConfig.GetString(8);
		}
		else
		{
			thisTF.Find("BtnRankIOS").gameObject.SetActive(false);
			thisTF.FindChild("BtnRankGoogle/Text").GetComponent<Text>().text = LangConfig.GetString(8);
		}

		if (GamerData.GetInstance().glod > 0)
		{
			UserData.AddGlod(GamerData.GetInstance().glod);
		}

		goNewRecord.SetActive(false);
		// Compared before UserData.SetLayer runs, so the check uses the old best. An equal layer
		// is not a record, and only a record saves and submits the score.
		if (GamerData.GetInstance().nowLayerIndex > UserData.maxLayer)
		{
			goNewRecord.SetActive(true);
			Transform tf = goNewRecord.transform;
			Vector3 lp = tf.localPosition;
			// Puts the marker at z = -370 so the tween below can slide it to 0 over 0.2 s.
			tf.localPosition = new Vector3(lp.x,lp.y,-370);
			tf.DOLocalMoveZ(0, 0.2f);

			UserData.SetLayer(GamerData.GetInstance().nowLayerIndex);
			UserData.SetScore(GamerData.GetInstance().score);
			GameCenterInterface.instance.SubmitScore(GamerData.GetInstance().score);
			GameCenterInterface.instance.SubmitMaxLayers(GamerData.GetInstance().nowLayerIndex);
		}

		//反馈性面板
		if(UserData.GetIsNeverFeedback() == false && GamerData.GetInstance().nowLayerIndex > 50)
		{
			// Limits the prompt to once per 1200 s (60 * 20) of real time since startup. For
			// example, if it was shown at 100 s, a game over at 1000 s skips it and one at 1400 s
			// shows it again.
			if(showFeedbackTime == 0 || Time.realtimeSinceStartup - showFeedbackTime > 60 * 20)
			{
				showFeedbackTime = Time.realtimeSinceStartup;

				rootUI = Instantiate(Resources.Load<GameObject>("UI/UIRoot"));

				Transform uiRootTF = rootUI.transform;
				Camera uiCamera = uiRootTF.Find("UICamera").GetComponent<Camera>();
				// Cameras with a higher depth render later, so depth 5 draws the prompt after any
				// camera with a lower depth.
				uiCamera.depth = 5;

				GameObject go = Instantiate(Resources.Load<GameObject>("UI/2D/FeedbackPanel"));
				Transform goTF = go.transform;
				goTF.SetParent(uiRootTF,false);
				go.AddComponent<FeedbackPanel>();
			}
		}

		AchievementManager.GetInstance().SetProgress("b", GamerData.GetInstance().nowLayerIndex);
		AchievementManager.GetInstance().AddProgress("d", GamerData.GetInstance().nowLayerIndex);
		AchievementManager.GetInstance().AddProgress("c", 1);

		AudioManager.PlayOverSound();
	}

    private void RankClick()
    {
        AudioManager.PlayBtnSound();
        GameCenterInterface.instance.ShowLeaderboard();
    }

	private void HideADs()
	{
	}


	private void Submit()
	{

	}

	private void BtnRetryClick()
	{
		AudioManager.PlayBtnSound();
		SceneManager.LoadToScene(SceneManager.Scenes.MainMenu, WindowsManager.Windows.Ready);
	}

	private void BtnManMenuClick()
	{
		AudioManager.PlayBtnSound();
		SceneManager.LoadToScene(SceneManager.Scenes.MainMenu, WindowsManager.Windows.none);
	}

    void OnDestroy()
    {
        instance = null;
    }
}
