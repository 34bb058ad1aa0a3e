/*
 * Awake does the setup in order. It registers the static instance, sets the guide flag and
 * initializes GamerData. It then clones the 3D prefab and wraps GamerData's three balls in static
 * BallViews, with the third hidden. Last, it hooks LayerMoveCtrl's wall callback and GamerData's
 * game-over event. Start sets the walls moving, and each Update steps LayerMoveCtrl by hand before
 * it routes touches. OnDestroy tears the shared singletons and statics down again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs one game in the Game scene: sets up the data, the balls and the walls, feeds the touches to
/// the balls, checks each wall as it arrives, and opens the game-over window at the end.
/// </summary>
public class GameScene : MonoBehaviour
{
    public static GameScene instance;

    private bool bRun;
    private bool bPause;
    /// <summary>
    /// There is one landing marker per ball. It is created on the first ShowBallOver and moved on
    /// later calls.
    /// </summary>
    private Dictionary<BallView, GameObject> ballOvers = new Dictionary<BallView, GameObject>();

    void Awake()
    {
        instance = this;
        // The tutorial setting starts a game guided; HelpPanel may have set the flag already.
        if (UserData.GetGuide() == 1)
        {
            Guide.isGuide = true;
        }
        // GamerData must be initialized before the BallViews below read ballA, ballB and ballC.
        GamerData.GetInstance().Init();

        Transform tf3d = Instantiate(Resources.Load<GameObject>("Prefabs/GameScene")).transform;
        GameObject goTunnel = tf3d.Find("Tunnel").gameObject;
        goTunnel.AddComponent<SimpleUVAnimation>();
        goTunnel.AddComponent<TestColor>();

        // ba, bb and bc are static, so they outlive this object. OnDestroy calls Die on each of
        // them.
        BallView.ba = new BallView(GamerData.GetInstance().ballA);
        BallView.bb = new BallView(GamerData.GetInstance().ballB);
        BallView.bc = new BallView(GamerData.GetInstance().ballC);
        BallView.bc.Hide();
        BallMoveCtrl.GetInstance().Init(BallView.ba, BallView.bb, BallView.bc);

        LayerMoveCtrl.GetInstance().Init(tf3d.Find("Layers"));
        LayerMoveCtrl.GetInstance().checkHitCallBack += CheckHit;
        GamerData.GetInstance().GameOverEvent += GameOver;
        bRun = true;
    }

    void Start()
    {
        // Start runs after every Awake, so the walls begin moving only once the scene is fully
        // built.
        LayerMoveCtrl.GetInstance().StartMove();
    }

    void Update()
    {
        if (!bRun)
        {
            return;
        }
        // LayerMoveCtrl is stepped even while paused; a pause only stops touch handling here.
        LayerMoveCtrl.GetInstance().Update();
        if (bPause)
        {
            return;
        }
        // A touch that begins on a ball starts that ball's drag under the touch's finger id. Later
        // phases of that touch are routed by the finger id.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                // A touch that begins on no ball taps its cell.
                BallView ball = BallMoveCtrl.GetInstance().GetTouchHitBall(touch.position);
                if (ball != null)
                {
                    ball.StartMove(touch.fingerId, touch.position);
                }
                else
                {
                    BallMoveCtrl.GetInstance().RayHit();
                }
                continue;
            }
            // The hidden third ball is skipped through isShow. A Stationary touch matches its
            // ball, but it does nothing and still ends the search.
            foreach (BallView ball in new BallView[] { BallView.ba, BallView.bb, BallView.bc })
            {
                if (!ball.isShow || ball.touchId != touch.fingerId)
                {
                    continue;
                }
                if (touch.phase == TouchPhase.Moved)
                {
                    ball.Move(touch.position);
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    ball.EndTouch(touch.position);
                }
                break;
            }
        }
    }

    /// <summary>
    /// bRun is read after GamerData.CheckHit. If that check raised GameOverEvent, GameOver has
    /// already cleared bRun and the ball check is skipped.
    /// </summary>
    private void CheckHit()
    {
        GamerData.GetInstance().CheckHit();
        if (bRun)
        {
            BallMoveCtrl.GetInstance().HitCheck();
        }
    }

    private void GameOver()
    {
        // With bRun false, Update returns before stepping the walls or reading touches.
        bRun = false;
        LayerMoveCtrl.GetInstance().StopLayer();
        WindowsManager.LoadWindow(WindowsManager.Windows.GameOver);
    }

    public bool isRun()
    {
        return bRun;
    }

    public void TryPause()
    {
        bPause = true;
        // A time scale of 0 freezes everything on scaled time. OnDestroy resets it to 1 too, so
        // leaving the scene while paused does not keep the game frozen.
        Time.timeScale = 0;
    }

    public void TryContinue()
    {
        bPause = false;
        Time.timeScale = 1;
    }

    /// <summary>Marks the cell that a dragged ball will land on.</summary>
    public void ShowBallOver(BallView bv, int index)
    {
        GameObject go;
        if (!ballOvers.TryGetValue(bv, out go))
        {
            go = Instantiate(Resources.Load<GameObject>("Prefabs/BallOver"));
            ballOvers.Add(bv, go);
        }
        // index is 1-based: index 1 uses locCellPositions[0], and index 0 would throw.
        go.transform.localPosition = BallView.locCellPositions[index - 1];
    }

    public void HideBallOvers(BallView bv)
    {
        GameObject go;
        if (ballOvers.TryGetValue(bv, out go))
        {
            Destroy(go);
            // The entry is removed, so the next ShowBallOver for this ball creates a fresh marker.
            ballOvers.Remove(bv);
        }
    }

    public void ClearAllBallOvers()
    {
        foreach (GameObject go in ballOvers.Values)
        {
            Destroy(go);
        }
        // The dictionary is cleared after the loop, because it cannot change while its Values are
        // being enumerated.
        ballOvers.Clear();
    }

    /// <summary>Hides a wall's locks: a held ignore charge passes them.</summary>
    public void displayLock(Transform[] tfs)
    {
        foreach (Transform tf in tfs)
        {
            // The locks are deactivated, not destroyed.
            tf.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // The singletons and static balls outlive the scene, so they are torn down here. The guide
        // flag is reset so that the next game reads the saved tutorial setting again.
        GamerData.GetInstance().Destroy();
        LayerMoveCtrl.GetInstance().Destroy();
        BallView.ba.Die();
        BallView.bb.Die();
        BallView.bc.Die();
        Guide.isGuide = false;
        Time.timeScale = 1;
        instance = null;
    }
}
