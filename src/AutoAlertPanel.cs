using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message that closes itself after a moment, through TimerManager.
/// </summary>
public static class AutoAlertPanel
{
    private const float SHOW_TIME = 2f;

    public static void ShowAlert(string content)
    {
        GameObject go = UIManager.AddUI2D("AutoAlertPanel");
        go.transform.Find("Text").GetComponent<Text>().text = content;
        TimerManager.Register(SHOW_TIME, () => UIManager.DeleteUI(go), 1);
    }
}
