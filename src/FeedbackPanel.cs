/*
 * Builds a three-button rating prompt. Awake wires each button and fills every label from
 * LangConfig. Each handler plays the button sound and removes the parent object that GameOverPanel
 * created around this panel. BtnNo and BtnLike also record the answer through
 * UserData.SaveIsFeedback, but BtnYes does not.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rating prompt that GameOverPanel spawns under its own UI root. Every button closes it by
/// deleting that root.
/// </summary>
public class FeedbackPanel : MonoBehaviour {

	private Transform thisTF;

	void Awake()
	{
		thisTF = transform;
	
		// Find looks only at direct children, so BtnNo, BtnLike and BtnYes must sit directly under
		// this object, or the chained GetComponent call throws a NullReferenceException.
		thisTF.Find("BtnNo").GetComponent<Button>().onClick.AddListener(BtnNo);
		thisTF.Find("BtnLike").GetComponent<Button>().onClick.AddListener(BtnLike);
		thisTF.Find("BtnYes").GetComponent<Button>().onClick.AddListener(BtnYes);

		thisTF.FindChild("BtnNo/Text").GetComponent<Text>().text = LangConfig.GetString(30805);
		thisTF.FindChild("BtnLike/Text").GetComponent<Text>().text = LangConfig.GetString(30806);
		thisTF.FindChild("BtnYes/Text").GetComponent<Text>().text = LangConfig.GetString(30807);

		thisTF.FindChild("TextTitle").GetComponent<Text>().text = LangConfig.GetString(30802);
		thisTF.FindChild("TextDescription").GetComponent<Text>().text = LangConfig.GetString(30803);
	}

	private void BtnNo()
	{
		AudioManager.PlayBtnSound();
		Debug.Log("BtnNo()");
		UserData.SaveIsFeedback();
		UIManager.DeleteUI(transform.parent.gameObject);
	}

	private void BtnLike()
	{
		AudioManager.PlayBtnSound();
		Debug.Log("BtnLike()");
		// Grants 3 through UserData.AddGlod and then opens the store page for the current
		// platform. When neither Global.isAndroid nor Global.isIOS is set, no page opens, but the
		// grant and the SaveIsFeedback call still happen.
		UserData.AddGlod(3);
		UserData.SaveIsFeedback();

		if (Global.isAndroid)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID");
		}
		if (Global.isIOS)
		{
			Application.OpenURL("https://itunes.apple.com/us/app/YOUR_APP_NAME/idYOUR_IOS_APP_ID?l=ja&ls=1&mt=8");
		}
		
		UIManager.DeleteUI(transform.parent.gameObject);
	}

	private void BtnYes()
	{
		AudioManager.PlayBtnSound();
		Debug.Log("BtnYes()");
		UIManager.DeleteUI(transform.parent.gameObject);
	}
}
