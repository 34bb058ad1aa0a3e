using UnityEngine;

/// <summary>
/// The guided tutorial game, in steps: 0 move one ball onto an item of the first wall, 1 move both
/// balls onto the two marked cells, 2 merge the two balls. A step stops the walls and marks locA and
/// locB; MoveComplete lets the walls go on, and the next step starts when that wall has passed.
/// </summary>
public class Guide : MonoBehaviour
{
    public static bool isGuide;
    public static Guide Instance;

    /// <summary>Marked cells of each step: the first wall's pierce and ignore, then two cells that
    /// every later guide wall leaves open.</summary>
    private static readonly int[,] stepLocs = { { 3, 10 }, { 5, 8 }, { 5, 8 } };
    private static readonly int[] stepTexts = { 30001, 30002, 30003 };

    public int guideIndex;
    public int locA;
    public int locB;
    public bool isWaitPassWall;

    void Awake()
    {
        Instance = this;
    }

    public void ShowGuide()
    {
        LayerMoveCtrl.GetInstance().StopLayer();
        locA = stepLocs[guideIndex, 0];
        locB = stepLocs[guideIndex, 1];
        LayerMoveCtrl.GetInstance().ShowRedLight();
        MainGamePanel.Instance.ShowGuideText(LangConfig.GetString(stepTexts[guideIndex]));
    }

    public void MoveComplete()
    {
        LayerMoveCtrl.GetInstance().HideRedLight();
        MainGamePanel.Instance.ShowGuideText(string.Empty);
        LayerMoveCtrl.GetInstance().MoveLayer();
        isWaitPassWall = true;
    }

    /// <summary>
    /// After the last step the guide ends and the tutorial setting is saved off.
    /// </summary>
    public void PassWall()
    {
        isWaitPassWall = false;
        guideIndex++;
        if (guideIndex < stepTexts.Length)
        {
            ShowGuide();
        }
        else
        {
            isGuide = false;
            UserData.SaveGuide(0);
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
