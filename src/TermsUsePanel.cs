/*
 * Terms-of-use dialog with localized text. One button opens the terms page in the browser. The
 * other records acceptance through UserData.SaveIsFirst and removes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class TermsUsePanel : MonoBehaviour
{
    private Transform thisTF;

    void Awake()
    {
        thisTF = transform;

        thisTF.Find("BtnLike").GetComponent<Button>().onClick.AddListener(BtnLike);
        thisTF.Find("BtnOK").GetComponent<Button>().onClick.AddListener(BtnOK);
        thisTF.FindChild("BtnLike/Text").GetComponent<Text>().text = LangConfig.GetString(20003);
        thisTF.FindChild("BtnOK/Text").GetComponent<Text>().text = LangConfig.GetString(20004);
        thisTF.FindChild("TextDescription").GetComponent<Text>().text = LangConfig.GetString(20002);
    }

    void BtnLike()
    {
        AudioManager.PlayBtnSound();
        Debug.Log("BtnLike()");
        // Leaves the dialog open, so the player still has to press OK.
        Application.OpenURL("http://company.example/sp/terms");
    }

    void BtnOK()
    {
        AudioManager.PlayBtnSound();
        Debug.Log("BtnOK()");
        UserData.SaveIsFirst();
        UIManager.DeleteUI(gameObject);
    }
}
