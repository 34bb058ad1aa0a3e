/*
 * Drives one draggable ball on the 12-cell board. It builds a ball prefab from BallData and places
 * it on its cell, and touch input then moves it in three steps. StartMove puts it under the finger
 * and records the starting cell. Move follows the finger inside a fixed box and reports cell
 * changes to the light and overlay controllers. EndTouch drops it onto a cell, then either carries
 * the other two balls or checks a blend, and advances the guide. Effect objects under the "Effect"
 * child follow the shared add-status and pierce events, and Die must unsubscribe from them.
 */
using UnityEngine;

public class BallView {
    /// <summary>
    /// Shared slots for the three ball kinds. Move and EndTouch read ba and bb directly, so both
    /// must be set before a bc ball is dragged or guide step 1 ends.
    /// </summary>
    public static BallView ba;
    public static BallView bb;
    public static BallView bc;

    public readonly static float BALL_Z = -30f;
    /// <summary>
    /// World positions of cells 1 to 12, stored at index cell minus 1 and filled by
    /// LayerCreater.init. They must be filled before any ball is built, because the constructor
    /// places the ball from them.
    /// </summary>
    public static Vector3[] locCellPositions = new Vector3[12];

    private GameObject go;
    private Transform tf;
    private Transform tfEffect;

    public BallData data { get; private set; }

    public TouchPhase phase { get; private set; }

    /// <summary>
    /// -1 means no finger owns this ball; StartMove sets it and EndTouch and StopTouch clear it.
    /// </summary>
    public int touchId = -1;
    /// <summary>
    /// Cell under the finger during a drag; Move compares against it to detect a cell change.
    /// </summary>
    private int nowMoveindex = -1;
    /// <summary>
    /// Cell at drag start, restored in EndTouch when the guide rejects the drop.
    /// </summary>
    private int startCellIndex = -1;

    public bool isShow { get; private set; }

    public BallView( BallData _ball ) {
        isShow = true;

        ballRect = new Rect ();
        ballRect.xMin = Left;
        ballRect.xMax = Right;
        ballRect.yMin = Bottom;
        ballRect.yMax = Top;

        // ballType must be one of these three so that go is set before tf reads it.
        if ( _ball.ballType == BallData.BallType.ba ) {
            go = Object.Instantiate( Resources.Load<GameObject>("Prefabs/Ball/BallA") );
        } else if ( _ball.ballType == BallData.BallType.bb ) {
            go = Object.Instantiate( Resources.Load<GameObject> ( "Prefabs/Ball/BallB" ) );
        } else if ( _ball.ballType == BallData.BallType.bc ) {
            go = Object.Instantiate( Resources.Load<GameObject> ( "Prefabs/Ball/BallC" ) );
        }

        tf = go.transform;
        tfEffect = tf.Find ( "Effect" );

        data  = _ball;
        phase = TouchPhase.None;

        // Subscribes to the shared status events, then runs both handlers once so a new ball
        // already shows the current effects; Die must remove these handlers.
        BallNowAddStatus.GetInstance().BallAddStatusChange += BallAddStatusChangeHandler;
        BallNowAddStatus.GetInstance().PierceChange += PierceChangeHandler;

        BallAddStatusChangeHandler ();
        PierceChangeHandler ();
        RefurbishViewPosition ();
    }

    /// <summary>
    /// Begins a drag: the ball jumps to the ray hit under pos, clamped to the Left/Right/Bottom/Top
    /// box. Lights and overlays are shown for its current cell, not the touched one.
    /// </summary>
    public void StartMove( int id, Vector2 pos ) {
        touchId = id;
        phase = TouchPhase.Began;

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay ( pos );
        if ( Physics.Raycast ( ray, out hit ) ) {
            Debug.Log ( "Hit " + hit.point + "  " + hit.transform.name );
            Vector3 newPos = new Vector3 ( hit.point.x, hit.point.y, BALL_Z );
            // Clamp into the board box; e.g. a hit at x = 20 becomes x = 17.409998, and y = 0
            // becomes 1.7800007.
            if ( newPos.x < Left ) {
                newPos.x = Left;
            }
            if ( newPos.x > Right ) {
                newPos.x = Right;
            }
            if ( newPos.y > Top ) {
                newPos.y = Top;
            }
            if ( newPos.y < Bottom ) {
                newPos.y = Bottom;
            }
            tf.position = newPos;
        }

        nowMoveindex = data.cellIndex;
        // Kept so EndTouch can send the ball back here in guide mode.
        startCellIndex = nowMoveindex;
        LayerMoveCtrl.GetInstance ().ShowLights ( this, nowMoveindex );
        GameScene.instance.ShowBallOver ( this, nowMoveindex );
        AudioManager.PlayMoveBallSound ();
    }

    /// <summary>
    /// Follows the finger; if the ray hits nothing, the position, phase and cell all stay
    /// unchanged.
    /// </summary>
    public void Move( Vector2 pos ) {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay ( pos );
        if ( Physics.Raycast ( ray, out hit ) ) {
            Vector3 newPos = new Vector3( hit.point.x, hit.point.y, BALL_Z );
            if ( newPos.x < Left ) {
                newPos.x = Left;
            }
            if ( newPos.x > Right ) {
                newPos.x = Right;
            }
            if ( newPos.y > Top ) {
                newPos.y = Top;
            }
            if ( newPos.y < Bottom ) {
                newPos.y = Bottom;
            }
            tf.position = newPos;
            phase = TouchPhase.Moved;

            //检查当前格子是否变化
            int newIndex = LocerData.GetCellIndex ( BallMoveCtrl.GetInstance().GetCellPosition ( pos ) );

            // Sound, lights and overlays refresh only when the finger crosses into another cell,
            // not on every call.
            if ( newIndex != nowMoveindex ) {
                AudioManager.PlayMoveBallSound ();
                LayerMoveCtrl.GetInstance().ShowLights ( this, newIndex );
                GameScene.instance.ShowBallOver ( this, newIndex );
            }

            nowMoveindex = newIndex;
            // Only data is updated here; passing false keeps the view under the finger instead of
            // snapping it to the cell position.
            SetLocIndex ( nowMoveindex, false );

            // Dragging bc carries ba and bb: their cells follow it, and with the default refresh
            // they snap to that cell's position.
            if ( data.ballType == BallData.BallType.bc ) {
                ba.SetLocIndex( nowMoveindex );
                bb.SetLocIndex ( nowMoveindex );
            }
           
        }
    }

    /// <summary>
    /// Drops the ball onto the cell under pos and snaps it there.
    /// </summary>
    public void EndTouch(Vector2 pos) {
        touchId = -1;
        phase = TouchPhase.None;
        Debug.Log ( "EndTouch() " + data.ballType + " " + touchId + " " + pos );
        int index = LocerData.GetCellIndex ( BallMoveCtrl.GetInstance().GetCellPosition ( pos ) );
        // During the guide, a drop on neither guide cell sends the ball back to startCellIndex;
        // e.g. with locA 3 and locB 7, a drop on 5 restores the start cell.
        if ( Guide.isGuide && Guide.Instance.locA != index && Guide.Instance.locB != index ) {
            index = startCellIndex;
        }
        SetLocIndex ( index, true );
        LayerMoveCtrl.GetInstance ().HideLights ( this );
        GameScene.instance.HideBallOvers ( this );
        AudioManager.PlayMoveBallSound ();

        // A bc drop moves ba and bb onto its cell instead of checking a blend; a drop of any other
        // ball calls BallMoveCtrl.CheckBlend.
        if ( data.ballType == BallData.BallType.bc ){
            ba.SetLocIndex(index);
            bb.SetLocIndex(index);
        } else {
            BallMoveCtrl.GetInstance().CheckBlend ();
        }

        //如果当前是引导
        if ( Guide.isGuide ) {
            // Step 0 completes once this ball lands on either guide cell.
            if ( Guide.Instance.guideIndex == 0 ) {
                if ( Guide.Instance.locA == index || Guide.Instance.locB == index ) {
                    Guide.Instance.MoveComplete ();
                }
                
            } else if ( Guide.Instance.guideIndex == 1 ) {
                // Step 1 completes when ba and bb sit on locA and locB in either order, or when
                // both share one cell that is a guide cell.
                if ( ( Guide.Instance.locA == ba.data.cellIndex && Guide.Instance.locB == bb.data.cellIndex )
                    || ( Guide.Instance.locA == bb.data.cellIndex && Guide.Instance.locB == ba.data.cellIndex ) ) {
                    Guide.Instance.MoveComplete ();
                } else if ( ba.data.cellIndex == bb.data.cellIndex ) {
                    if ( ba.data.cellIndex == Guide.Instance.locA || ba.data.cellIndex == Guide.Instance.locB ) {
                        Guide.Instance.MoveComplete ();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Cancels the touch without snapping the ball or changing its cell.
    /// </summary>
    public void StopTouch() {
        touchId = -1;
        phase = TouchPhase.None;
        LayerMoveCtrl.GetInstance ().HideLights ( this );

        
    }

    public void Show() {
        isShow = true;
        go.SetActive ( isShow );
    }

    public void Hide() {
        isShow = false;
        go.SetActive ( isShow );
    }

    GameObject goPierce;
    /// <summary>
    /// Keeps at most one pierce effect: it is created on the first change with pierceCount above 0
    /// and destroyed when the count drops to 0 or below.
    /// </summary>
    void PierceChangeHandler() {
        Debug.Log ( "@ Pierce " + BallNowAddStatus.GetInstance().pierceCount + " " + goPierce );
        if ( BallNowAddStatus.GetInstance ().pierceCount > 0 ) {
            if ( goPierce == null ) {
                GameObject go = BallConfig.GetGameObject ( BallAddStatus.Pierce );
                goPierce = Object.Instantiate ( go );
                goPierce.transform.SetParent ( tfEffect, false );
            }
        } else {
            if ( goPierce != null ) {
                Object.Destroy ( goPierce );
                goPierce = null;
            }
        }
    }

    GameObject goEffect;
    /// <summary>
    /// Removes the old effect first, so each status change replaces it and None leaves no effect.
    /// </summary>
    void BallAddStatusChangeHandler() {
        if ( goEffect != null ) {
            Object.Destroy ( goEffect );
            goEffect = null;
        }
        if ( BallNowAddStatus.GetInstance().ballAddStatus != BallAddStatus.None ) {
            GameObject go = BallConfig.GetGameObject( BallNowAddStatus.GetInstance().ballAddStatus );
            goEffect = Object.Instantiate ( go );
            goEffect.transform.SetParent ( tfEffect, false );
        }
    }

    /// <summary>
    /// Sets the cell on the shared BallData; with isRefurbishView false the transform is left where
    /// it is.
    /// </summary>
    public void SetLocIndex( int _index, bool isRefurbishView = true ) {
        data.cellIndex = _index;

        if ( isRefurbishView ) {
            RefurbishViewPosition ();
        }
    }

    void RefurbishViewPosition() {
        // cellIndex is 1-based: cell 1 reads element 0 and cell 12 reads element 11.
        tf.localPosition = locCellPositions [data.cellIndex - 1];
    }

    /// <summary>
    /// Unsubscribing stops the shared events from calling handlers on this destroyed ball.
    /// </summary>
    public void Die() {
        Object.Destroy ( go );
        BallNowAddStatus.GetInstance().BallAddStatusChange -= BallAddStatusChangeHandler;
        BallNowAddStatus.GetInstance().PierceChange -= PierceChangeHandler;


    }

    /// <summary>
    /// Bounds, in world units, of the box a dragged ball is clamped to.
    /// </summary>
    private static float Left = -17.19f;
    private static float Right = 17.409998f;
    private static float Top = 26.78f;
    private static float Bottom = 1.7800007f;
    private static Rect ballRect;

    private Transform tfHit;
    private string hitName;

    public enum TouchPhase{
        None,
        Began,
        Moved
    }
}
