/*
 * Awake builds the window once. It sets the back button and title texts, then clones one
 * AchievementItem prefab under Content for each id in AchievementConfig.idList. Each row is filled
 * from AchievementConfig and from the shared AchievementManager. The rows are a snapshot and
 * nothing refreshes them while the window is open.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The achievements window: each achievement's name, description, points, progress and whether it
/// is done, in the current language. Back returns to the main menu.
/// </summary>
public class AchievementPanel : MonoBehaviour
{
    void Awake()
    {
        Transform thisTF = transform;
        thisTF.Find("Btn_Back").GetComponent<Button>().onClick.AddListener(BackClick);
        thisTF.FindChild("Btn_Back/Text").GetComponent<Text>().text = LangConfig.GetString(2);
        thisTF.FindChild("Title").GetComponent<Text>().text = LangConfig.GetString(20101);

        Transform tfContent = thisTF.Find("Content");
        AchievementManager manager = AchievementManager.GetInstance();
        foreach (int id in AchievementConfig.idList)
        {
            Transform tf = Instantiate(Resources.Load<GameObject>("UI/2D/AchievementItem")).transform;
            tf.SetParent(tfContent, false);
            // Each row is named by its id, so row 7 is the child "7" of Content.
            tf.name = id.ToString();
            tf.Find("TextName").GetComponent<Text>().text = AchievementConfig.GetName(id);
            tf.Find("TextDescription").GetComponent<Text>().text = AchievementConfig.GetDescription(id);
            tf.Find("Point").GetComponent<Text>().text = AchievementConfig.GetPoint(id).ToString();
            // Progress is stored without a cap, so it can pass the goal. A key at 12 against a
            // need of 10 reads "12/10".
            tf.Find("Progress").GetComponent<Text>().text
                = manager.GetProgress(AchievementConfig.GetFID(id)) + "/" + AchievementConfig.GetNeedCount(id);
            tf.Find("Done").GetComponent<Text>().text = LangConfig.GetString(20401);
            // The label text is always set, but it is shown only for done ids. The panel shows
            // saved state only if AchievementManager.Init has run. A manager that was never
            // initialized has empty lists, so every row reads 0 and is not done.
            tf.Find("Done").gameObject.SetActive(manager.IsDone(id));
        }
    }

    private void BackClick()
    {
        AudioManager.PlayBtnSound();
        WindowsManager.LoadWindow(WindowsManager.Windows.MainMenu);
        // The next window is opened before this one is destroyed.
        Destroy(gameObject);
    }
}
