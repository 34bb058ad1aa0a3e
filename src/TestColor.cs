using UnityEngine;

/// <summary>
/// Sits on the game's tunnel; LayerMoveCtrl sets isPlay while the walls move.
/// </summary>
public class TestColor : MonoBehaviour
{
    public static TestColor instance;

    public bool isPlay = false;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
