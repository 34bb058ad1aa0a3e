/*
 * Shows the help screen and handles each mouse-button release. A release either closes the open
 * info panel or raycasts from the main camera and acts on the name of the object it hits. The
 * object named "9" asks through Alert whether to start the guided game. Any other hit shows the
 * tutorial entry whose id is that object's name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HelpPanel : MonoBehaviour {

	private Transform thisTF;
	private List<Transform> tfs;
	private InfoPanel infoPanel;

	void Awake()
	{
		thisTF = transform;

		thisTF.Find("Btn_Back").GetComponent<Button>().onClick.AddListener(BackClick);
		thisTF.FindChild("Btn_Back/Text").GetComponent<Text>().text = LangConfig.GetString(2);

		infoPanel = new InfoPanel(thisTF.Find("InfoPanel").gameObject);


	}
	void Update () {

		if (Input.GetMouseButtonUp(0))
		{
			// Clicks are ignored while an Alert is showing. A click that closes the info panel
			// does not also raycast.
			if(Alert.isShow() )return;
			if (infoPanel.isShow)
			{
				infoPanel.Hide();
			}
			else
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo;
				if (Physics.Raycast(ray, out hitInfo))
				{
					AudioManager.PlayBtnSound();
					if (hitInfo.transform.name == "9")
					{
						Alert.ShowAlert(LangConfig.GetString(9), LangConfig.GetString(10), LangConfig.GetString(11), onYes, null);
					}
					else
					{
						// int.Parse throws FormatException for a non-numeric name, so every other
						// collider the ray can hit must be named with a tutorial id.
						infoPanel.Show(int.Parse(hitInfo.transform.name));
					}
					Debug.Log(hitInfo.transform.name);
				}
			}
		}

	}

	private void onYes()
	{
		// Set before loading so that MainGamePanel.Awake in the game scene starts tutorial mode.
		Guide.isGuide = true;
		SceneManager.LoadToScene(SceneManager.Scenes.Game, WindowsManager.Windows.none);
	}

	private void BackClick()
	{
		Debug.Log("BackClick()");
		AudioManager.PlayBtnSound();
		SceneManager.LoadToScene(SceneManager.Scenes.MainMenu, WindowsManager.Windows.none);
	}
	private class InfoPanel
	{
		Transform tf;
		GameObject go;
		
		private Text tTitle;
		private Text tDep;
		
		public bool isShow;

		public InfoPanel(GameObject _go)
		{
			go = _go;
			go.SetActive(false);

			tf = go.transform;
			tTitle = tf.Find("TextTitle").GetComponent<Text>();
			tDep = tf.Find("TextDescription").GetComponent<Text>();
		}

		public void Hide()
		{
			isShow = false;
			go.SetActive(false);
		}

		public void Show(int id)
		{
			go.SetActive(true);
			isShow = true;
			tTitle.text = TutorialConfig.GetName(id);
			tDep.text = TutorialConfig.GetDescription(id);
		}

	}
}
