/*
 * Shows the stored best layer and score from UserData on a 3D panel created through
 * UIManager.AddUI3D, beside this object's 2D back button. Back reloads the main menu window and
 * destroys both the 3D object and this one itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HighScorePanel : MonoBehaviour {

    private Transform thisTF;
    private Transform tfContent;
    private GameObject go3d;

    void Awake()
    {
        thisTF = transform;

        thisTF.Find("Btn_Back").GetComponent<Button>().onClick.AddListener(BackClick);
        thisTF.FindChild("Btn_Back/Text").GetComponent<Text>().text = LangConfig.GetString(2);
        go3d = UIManager.AddUI3D("HighScorePanel");

        Transform tfPanel = go3d.transform.FindChild("Panel");
        // Saves the prefab's authored rotation, zeroes it, then tweens back to it over 1 s, so the
        // panel swings into its designed angle on open.
        Vector3 euler = tfPanel.localRotation.eulerAngles;
        tfPanel.localRotation = Quaternion.Euler(Vector3.zero);
        tfPanel.DORotate(euler,1);

        Transform tfPS = tfPanel.FindChild("Panel_score");
        tfPS.FindChild("Txt_Layer").GetComponent<Text>().text
            = UserData.maxLayer.ToString();
        tfPS.FindChild("Txt_Highscore").GetComponent<Text>().text
            = UserData.maxScore.ToString();
        tfPS.FindChild("t2").GetComponent<Text>().text = LangConfig.GetString(20302);
        tfPS.FindChild("t3").GetComponent<Text>().text = LangConfig.GetString(20303);

        tfPanel.Find("BtnRankIOS").GetComponent<Button>().onClick.AddListener(RankClick);
        tfPanel.Find("BtnRankGoogle").GetComponent<Button>().onClick.AddListener(RankClick);
        // Same platform rule as the game-over screen: only the iOS button on iOS and the Google
        // one otherwise, labelled with text id 7.
        if (Global.isIOS)
        {
            tfPanel.Find("BtnRankGoogle").gameObject.SetActive(false);
            tfPanel.FindChild("BtnRankIOS/Text").GetComponent<Text>().text = LangConfig.GetString(7);
        }
        else
        {
            tfPanel.Find("BtnRankIOS").gameObject.SetActive(false);
            tfPanel.FindChild("BtnRankGoogle/Text").GetComponent<Text>().text = LangConfig.GetString(7);
        }
    }

    private void RankClick()
    {
        AudioManager.PlayBtnSound();
        GameCenterInterface.instance.ShowLeaderboard();
    }

	private void BackClick()
	{
		AudioManager.PlayBtnSound();
		Debug.Log("BackClick()");

        WindowsManager.LoadWindow(WindowsManager.Windows.MainMenu);
        Destroy(go3d);
        Destroy(gameObject);
	}
}
