/*
 * Pause dialog that swings its inner Panel into place with a rotation tween and shows the current
 * layer and score from GamerData with localized labels. Retry hides the ad banner, asks GameScene
 * to continue and removes the dialog. The main-menu button loads the menu scene. OnDestroy also
 * hides the banner and clears the static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PausePanel : MonoBehaviour
{
    public static PausePanel instance;
    Transform thisTF;

    void Awake()
    {
        instance = this;
        thisTF = transform.Find("Panel");

        // Keeps the prefab's authored rotation as the tween target and resets the panel to zero.
        // DORotate then turns it back over 0.4 seconds.
        Vector3 to = thisTF.localRotation.eulerAngles;
        thisTF.localRotation = Quaternion.Euler(Vector3.zero);
        thisTF.DORotate(to, 0.4f);
        thisTF.Find("LabelDis").GetComponent<Text>().text = GamerData.GetInstance().nowLayerIndex.ToString();
        thisTF.Find("LabelScore").GetComponent<Text>().text = GamerData.GetInstance().score.ToString();

        thisTF.FindChild("t1").GetComponent<Text>().text = LangConfig.GetString(20602);
        thisTF.FindChild("t2").GetComponent<Text>().text = LangConfig.GetString(20603);

        thisTF.Find("ButtonTry").GetComponent<Button>().onClick.AddListener(BtnRetryClick);
        thisTF.Find("ButtonMain").GetComponent<Button>().onClick.AddListener(BtnManMenuClick);

        thisTF.FindChild("ButtonTry/Text").GetComponent<Text>().text = LangConfig.GetString(20504);
        thisTF.FindChild("ButtonMain/Text").GetComponent<Text>().text = LangConfig.GetString(20502);
    }

    void BtnRetryClick()
    {
        AudioManager.PlayBtnSound();
        ADInterface.HideAdBanner();
        GameScene.instance.TryContinue();
        DestroyObject(gameObject);
    }
    void BtnManMenuClick()
    {
        AudioManager.PlayBtnSound();
        SceneManager.LoadToScene(SceneManager.Scenes.MainMenu, WindowsManager.Windows.none);
    }

    void OnDestroy()
    {
        ADInterface.HideAdBanner();
        // Cleared so code that checks instance sees no pause dialog once it is gone.
        instance = null;
    }
}
