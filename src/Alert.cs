/*
 * Shows a dialog that UIManager.AddUI2D builds from "AlertPrefab", with either Yes/No buttons or a
 * single OK button. Each static ShowAlert adds the prefab, attaches an Alert component and calls
 * the matching Show. The static goAlert holds the dialog object, so isShow can report it and the
 * button handlers can remove it through UIManager. OnDestroy clears goAlert when the object goes
 * away.
 */
using UnityEngine;
using UnityEngine.UI;

public class Alert : MonoBehaviour {
	/// <summary>
	/// The Callback parameters in this class refer to this nested delegate type, not to the global
	/// Callback.
	/// </summary>
	public delegate void Callback();
	private static GameObject goAlert;
	private Transform thisTF;
	private GameObject m_go_dialogBox;
	private Text m_lbl_dialogBoxText;
	private GameObject m_go_dialogBox_Yes;
	private GameObject m_go_dialogBox_No;
	private GameObject m_go_dialogBox_Ok;
	private Callback delegateYes, delegateNo, delegateOk;

	public static void ShowAlert(string content, string yes, string no, Callback delegateYes, Callback delegateNo) {
		Debug.Log("Alert:: Show()");
		goAlert= UIManager.AddUI2D("AlertPrefab");
		Alert alert = goAlert.AddComponent<Alert>();
		alert.Show(content, yes, no, delegateYes, delegateNo);
	}

	public static void ShowAlert(string content, Callback delegateOk) {
		Debug.Log("Alert:: Show()");
		goAlert= UIManager.AddUI2D("AlertPrefab");
		Alert alert = goAlert.AddComponent<Alert>();
		alert.Show(content, delegateOk);
	}

	public static void ShowAlert(string content) {
		Debug.Log("Alert:: Show()");
		goAlert= UIManager.AddUI2D("AlertPrefab");
		Alert alert = goAlert.AddComponent<Alert>();
		alert.Show(content);
	}

	public static bool isShow() {
		return goAlert != null;
	}

	/// <summary>
	/// Unity runs Awake inside AddComponent on an active object, so the buttons and content text
	/// are cached before ShowAlert calls Show.
	/// </summary>
	void Awake () {
		thisTF = transform;
		m_go_dialogBox_Yes		= thisTF.FindChild("Btn_Yes").gameObject;
		m_go_dialogBox_Ok		= thisTF.FindChild("Btn_OK").gameObject;
		m_go_dialogBox_No		= thisTF.FindChild("Btn_No").gameObject;
		m_lbl_dialogBoxText	= thisTF.FindChild("Text_Content").GetComponent<Text> ();
	}

	public void Show (string content, string yes, string no, Callback _delegateYes, Callback _delegateNo) {
		delegateYes = _delegateYes;
		delegateNo = _delegateNo;
		m_lbl_dialogBoxText.text = content;

		m_go_dialogBox_Yes.GetComponent<Button>().onClick.AddListener(() => this.OnYes());
		m_go_dialogBox_No.GetComponent<Button>().onClick.AddListener(() => this.OnNo());

		thisTF.FindChild("Btn_Yes/Text").GetComponent<Text>().text = yes;
		thisTF.FindChild("Btn_No/Text").GetComponent<Text>().text = no;

		// The caller supplies the Yes and No labels, and OK is hidden so that only the two choices
		// appear.
		m_go_dialogBox_Yes.SetActive(true);
		m_go_dialogBox_No.SetActive(true);
		m_go_dialogBox_Ok.SetActive(false);
	}

	public void Show (string content, Callback _delegateOk) {
		delegateOk = _delegateOk;
		m_lbl_dialogBoxText.text = content;
		m_go_dialogBox_Ok.GetComponent<Button>().onClick.AddListener(() => this.OnOK());
		m_go_dialogBox_Yes.SetActive(false);
		m_go_dialogBox_No.SetActive(false);
		m_go_dialogBox_Ok.SetActive(true);
	}

	public void Show (string content) {
		m_lbl_dialogBoxText.text = content;
		m_go_dialogBox_Ok.GetComponent<Button>().onClick.AddListener(() => this.OnOK());
		m_go_dialogBox_Yes.SetActive(false);
		m_go_dialogBox_No.SetActive(false);
		m_go_dialogBox_Ok.SetActive(true);
	}

	void OnOK() {
		// Removes the dialog first, then runs the OK callback if one was given. The content-only
		// Show never sets it, so nothing runs in that case.
		UIManager.DeleteUI(goAlert);
		Debug.Log("OnOK");
		if (delegateOk!=null) {
			delegateOk();
		}
	}
	void OnYes() {
		UIManager.DeleteUI(goAlert);
		Debug.Log("OnYes");
		if (delegateYes!=null) {
			delegateYes();
		}
	}

	void OnNo() {
		UIManager.DeleteUI(goAlert);
		Debug.Log("OnNo");
		if (delegateNo!=null) {
			delegateNo();
		}
	}

	/// <summary>
	/// Clears the shared reference so that isShow returns false once the dialog is destroyed.
	/// </summary>
	void OnDestroy() {
		goAlert = null;
	}
}
