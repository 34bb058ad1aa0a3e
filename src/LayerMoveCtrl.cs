/*
 * Scrolls a parent transform backward every frame and keeps two layer objects under it, creating,
 * advancing and destroying them as the front layer's world z crosses fixed thresholds. Update runs
 * a state machine. It first spawns slot 0. When slot 0 passes z 1 it spawns slot 1 behind it. When
 * slot 0 passes -32 it raises checkHitCallBack. When slot 0 passes -33 it destroys slot 0,
 * promotes slot 1 and spawns a new slot 1. The light and lock arrays that LayerCreater exposes for
 * each layer are kept in lists indexed like tfLayers, and green lights follow a map from balls to
 * tile indices. Init must run before Update or any light method, and StartMove must be called
 * before anything moves.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerMoveCtrl
{
    /// <summary>
    /// Units per second. Init and every hit reload it from GamerData, and SlowChange lowers it.
    /// </summary>
    public int speed { get; private set; }
    /// <summary>
    /// Local z of the first layer under tf.
    /// </summary>
    private const int LAYER_Z = 40;
    /// <summary>
    /// Gap from slot 0 to the new slot 1. For example, slot 0 at local z 40 puts slot 1 at 80.
    /// </summary>
    private const int LAYER_NEXT_Z = 40;
    /// <summary>
    /// The three thresholds are compared with tfLayers[0].position.z and fire in the order 1, -32,
    /// -33, so each state waits for the next crossing.
    /// </summary>
    private const int CHECK_NEXT_LAYER = 1;
    private const float CHECK_NOW_HIT = -32;
    private const int CHECK_NOW_DISPOSE = -33;

    /// <summary>
    /// Only Move makes Update translate or advance layers.
    /// </summary>
    enum Status
    {
        none,
        Move,
        Stop,
    }
    /// <summary>
    /// none is before the first spawn, one has only slot 0, two has both slots and waits for the
    /// hit, and three waits for disposal before going back to two.
    /// </summary>
    enum NowLayerStatus
    {
        none,
        one,
        two,
        three
    }

    /// <summary>
    /// It is invoked without a null check, so it needs a subscriber before the first layer reaches
    /// the hit threshold.
    /// </summary>
    public event Callback checkHitCallBack; //新的一层到达底部，开始检测是否击中


    Status status;
    Transform tf;
    /// <summary>
    /// Index 0 is the front layer, which is the one tested against the thresholds, and index 1 is
    /// the layer following it.
    /// </summary>
    Transform[] tfLayers;

    /// <summary>
    /// Each of the three lists holds one array per layer slot, at the same index as tfLayers, and
    /// the code indexes those arrays 0..11, one entry per tile position.
    /// </summary>
    List<Transform[]> greenLights;
    List<Transform[]> redLights;
    List<Transform[]> tfLocks;

    /// <summary>
    /// Extra speed added in Update: 60 under God10, God20 or God30, otherwise 0.
    /// </summary>
    float addSpeed;

    /// <summary>
    /// Maps each ball to the 1-based tile index whose green light it keeps on.
    /// </summary>
    Dictionary<BallView, int> ballViewIndexs;

    NowLayerStatus nowLayerStatus;

    LayerData layer;

    /// <summary>
    /// Pause flag that Update consults only while Guide.isGuide is set.
    /// </summary>
    private bool isRun = true; 

    private static LayerMoveCtrl _instance;
    public LayerMoveCtrl()
    {
    }

    /// <summary>
    /// Each handler is removed before it is added, so calling Init again does not register it
    /// twice. The final call seeds addSpeed from the current ball status.
    /// </summary>
    public void Init(Transform _tf)
    {
        tf = _tf;
        status = Status.none;
        nowLayerStatus = NowLayerStatus.none;
        tfLayers = new Transform[3];
        speed = GamerData.GetInstance().GetSpeed();
        ballViewIndexs = new Dictionary<BallView, int>();
        greenLights = new List<Transform[]>();
        redLights = new List<Transform[]>();
        tfLocks = new List<Transform[]>();
        BallNowAddStatus.GetInstance().BallAddStatusChange -= BallAddStatusChangeHandler;
        BallNowAddStatus.GetInstance().BallAddStatusChange += BallAddStatusChangeHandler;
        GamerData.GetInstance().SlowChangeEvent -= SlowChange;
        GamerData.GetInstance().SlowChangeEvent += SlowChange;

        BallAddStatusChangeHandler();
    }

    /// <summary>
    /// Lowers speed by 10 with a floor of 10, for example 25 → 15 → 10 → 10. The reduction lasts
    /// until the next hit reloads speed.
    /// </summary>
    private void SlowChange()
    {
        speed -= 10;
        if (speed < 10)
        {
            speed = 10;
        }
    }

    private void BallAddStatusChangeHandler()
    {
        if (BallNowAddStatus.GetInstance().ballAddStatus == BallAddStatus.God10 ||
            BallNowAddStatus.GetInstance().ballAddStatus == BallAddStatus.God20 ||
            BallNowAddStatus.GetInstance().ballAddStatus == BallAddStatus.God30)
        {
            addSpeed = 60;
        }
        else
        {
            addSpeed = 0;
        }
    }


    #region 球对应的绿色亮灯
    /// <summary>
    /// index is 1-based (1..12), and a ball that already has an entry has its index replaced.
    /// </summary>
    public void ShowLights(BallView bv, int index)
    {
        if (!ballViewIndexs.ContainsKey(bv))
        {
            ballViewIndexs.Add(bv, -1);
        }
        ballViewIndexs[bv] = index;
        RefurbishLight();
    }

    /// <summary>
    /// Turns off all 12 green lights on every tracked layer, then lights each ball's index on every
    /// layer. Two balls on the same index light it once, and an index outside 1..12 would throw.
    /// </summary>
    private void RefurbishLight()
    {
        foreach (var tfLight in greenLights)
        {
            for (int i = 0; i < 12; i++)
            {
                tfLight[i].gameObject.SetActive(false);
            }
        }
        foreach (var item in ballViewIndexs)
        {
            foreach (var tfLight in greenLights)
            {
                tfLight[item.Value - 1].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Removing a ball that is not in the map is harmless, and the lights are redrawn either way.
    /// </summary>
    public void HideLights(BallView bv)
    {
        ballViewIndexs.Remove(bv);
        RefurbishLight();
    }

    /// <summary>
    /// Lights tiles locA and locB (1-based) on every layer. redLights is filled only for layers
    /// spawned while in guide mode.
    /// </summary>
    public void ShowRedLight()
    {
        foreach (var tfLight in redLights)
        {
            for (int i = 0; i < 12; i++)
            {
                tfLight[i].gameObject.SetActive(false);
            }
        }

        foreach (var tfLight in redLights)
        {
            tfLight[Guide.Instance.locA - 1].gameObject.SetActive(true);
            tfLight[Guide.Instance.locB - 1].gameObject.SetActive(true);
        }
    }
    public void HideRedLight()
    {
        foreach (var tfLight in redLights)
        {
            for (int i = 0; i < 12; i++)
            {
                tfLight[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion
    public void StartMove()
    {
        status = Status.Move;
        MoveLayer();
    }

    /// <summary>
    /// Resumes the color and UV animations and sets isRun on the singleton returned by GetInstance.
    /// </summary>
    public void MoveLayer()
    {
        Debug.Log("MoveLayer()");
        TestColor.instance.isPlay = true;
        Debug.Log("MoveLayer()1");
        LayerMoveCtrl.GetInstance().isRun = true;
        Debug.Log("MoveLayer()2");
        SimpleUVAnimation.instance.isPlay = true;
        Debug.Log("MoveLayer()3");
    }
    /// <summary>
    /// Pauses the same animations. The layers stop moving only in guide mode, because that is the
    /// only time Update checks isRun.
    /// </summary>
    public void StopLayer()
    {
        TestColor.instance.isPlay = false;
        LayerMoveCtrl.GetInstance().isRun = false;
        SimpleUVAnimation.instance.isPlay = false;
    }

    public void Update()
    {
        if (Guide.isGuide && !isRun)//引导退出挡板要卡住
        {
            return;
        }
        if (status == Status.Move)
        {
            // The distance scales with frame time. For example, 0.02 s at speed 30 plus addSpeed
            // 60 moves 1.8 units.
            tf.Translate(Vector3.back * Time.deltaTime * (speed + addSpeed));
            switch (nowLayerStatus)
            {
                case NowLayerStatus.none:
                    nowLayerStatus = NowLayerStatus.one;
                    // The first layer comes from GamerData's current layer, and later layers come
                    // from GetNextLayer.
                    layer = GamerData.GetInstance().nowLayer;
                    GameObject lastGo = LayerCreater.GetLayer(layer);
                    Transform[] nowGreenLights;
                    Transform[] nowRedLights;
                    // LayerCreater's static light and lock arrays belong to the layer just built
                    // by GetLayer, so they are read right after each GetLayer call.
                    if (Guide.isGuide)
                    {
                        nowRedLights = LayerCreater.tfRedLights;
                        if (redLights.Count == 0)
                        {
                            redLights.Add(nowRedLights);
                        }
                        else
                        {
                            redLights[0] = nowRedLights;
                        }
                    }

                    nowGreenLights = LayerCreater.tfLights;
                    // Checking the count lets lists left over from an earlier run be overwritten
                    // at slot 0 instead of growing.
                    if (greenLights.Count == 0)
                    {
                        greenLights.Add(nowGreenLights);
                    }
                    else
                    {
                        greenLights[0] = nowGreenLights;
                    }
                    if (tfLocks.Count == 0)
                    {
                        tfLocks.Add(LayerCreater.tfLocks);
                    }
                    else
                    {
                        tfLocks[0] = LayerCreater.tfLocks;
                    }

                    lastGo.name = "0";
                    tfLayers[0] = lastGo.transform;
                    tfLayers[0].parent = tf;
                    tfLayers[0].localPosition = new Vector3(0, 0, LAYER_Z);
                    // On the first layer, all 12 locks turn on when it has any dong tile. Later
                    // layers hide the locks over Dong tiles.
                    if (layer.dongTilesCount > 0)
                    {
                        for (int j = 0; j < 12; j++)
                        {
                            tfLocks[0][j].gameObject.SetActive(true);
                        }
                    }

                    break;
                case NowLayerStatus.one:
                    // Slot 0 crossing world z 1 triggers the spawn of slot 1.
                    if (tfLayers[0].position.z < CHECK_NEXT_LAYER)
                    {
                        nowLayerStatus = NowLayerStatus.two;
                        layer = GamerData.GetInstance().GetNextLayer();
                        GameObject nextGo = LayerCreater.GetLayer(layer);
                        Transform[] nextGreenLights;
                        Transform[] nextRedLights;
                        if (Guide.isGuide)
                        {
                            nextRedLights = LayerCreater.tfRedLights;
                            if (redLights.Count == 1)
                            {
                                redLights.Add(nextRedLights);
                            }
                            else
                            {
                                redLights[1] = nextRedLights;
                            }
                        }

                        nextGreenLights = LayerCreater.tfLights;
                        // A count of 1 means slot 1 has never been filled, so the entry is
                        // appended. Otherwise it is replaced.
                        if (greenLights.Count == 1)
                        {
                            greenLights.Add(nextGreenLights);
                        }
                        else
                        {
                            greenLights[1] = nextGreenLights;
                        }
                        if (tfLocks.Count == 1)
                        {
                            tfLocks.Add(LayerCreater.tfLocks);
                        }
                        else
                        {
                            tfLocks[1] = LayerCreater.tfLocks;
                        }

                        //隐藏不需要的锁
                        if (layer.dongTilesCount > 0)
                        {
                            for (int j = 0; j < 12; j++)
                            {
                                tfLocks[1][j].gameObject.SetActive(layer.allTiles[j].type != TileType.Dong);
                            }
                        }


                        nextGo.name = "1";
                        tfLayers[1] = nextGo.transform;
                        tfLayers[1].parent = tf;
                        // Placed LAYER_NEXT_Z behind slot 0's current local z, not at a fixed
                        // position.
                        tfLayers[1].localPosition = new Vector3(0, 0, tfLayers[0].localPosition.z + LAYER_NEXT_Z);

                        if (Guide.isGuide && Guide.Instance.guideIndex == 0)
                        {
                            Guide.Instance.ShowGuide();//新的板子生成就可以提示了
                        }

                        // Lock display for the front layer is decided when the second layer
                        // appears.
                        CheckDong(GamerData.GetInstance().nowLayer, tfLocks[0]);
                    }
                    break;
                case NowLayerStatus.two:
                    //逼近darkZone
                    if (tfLayers[0].position.z < CHECK_NOW_HIT)
                    {
                        // Every new hit resets speed from GamerData before the check, so slow-downs
                        // from SlowChange last until the next layer reaches the hit zone.
                        speed = GamerData.GetInstance().GetSpeed();
                        checkHitCallBack(); //新的一层到达底部，开始检测是否击中

                        // After the hit, the state waits only one more world unit, down to -33,
                        // before disposal.
                        nowLayerStatus = NowLayerStatus.three;
                        // The lock display for the following layer is decided at the moment of the
                        // hit.
                        CheckDong(GamerData.GetInstance().nowLayer, tfLocks[1]);
                    }
                    break;
                default:

                    //毁灭
                    if (tfLayers[0].position.z < CHECK_NOW_DISPOSE)
                    {
                        // In guide mode, the front wall leaving the zone completes a pending
                        // pass-wall step.
                        if (Guide.isGuide && Guide.Instance.isWaitPassWall)
                        {
                            Guide.Instance.PassWall();
                        }
                        // Going back to two repeats the hit-then-dispose cycle for the promoted
                        // layer, which must travel about 40 more units before it reaches -32.
                        nowLayerStatus = NowLayerStatus.two;
                        GameObject pre = tfLayers[0].gameObject;
                        tfLayers[0] = tfLayers[1];
                        tfLayers[0].gameObject.name = "0";
                        // The old front object is destroyed only after slot 1 has been moved into
                        // slot 0.
                        GameObject.Destroy(pre);

                        layer = GamerData.GetInstance().GetNextLayer();
                        GameObject current;
                        // Outside guide mode, redLights is not rotated, so its entries keep
                        // pointing at the layers where they were captured.
                        if (Guide.isGuide)
                        {
                            greenLights[0] = greenLights[1];
                            redLights[0] = redLights[1];
                            tfLocks[0] = tfLocks[1];
                            current = LayerCreater.GetLayer(layer);
                            greenLights[1] = LayerCreater.tfLights;
                            redLights[1] = LayerCreater.tfRedLights;
                            tfLocks[1] = LayerCreater.tfLocks;
                        }
                        else
                        {
                            greenLights[0] = greenLights[1];
                            tfLocks[0] = tfLocks[1];
                            current = LayerCreater.GetLayer(layer);
                            greenLights[1] = LayerCreater.tfLights;
                            tfLocks[1] = LayerCreater.tfLocks;
                        }

                        //隐藏不需要的锁
                        if (layer.dongTilesCount > 0)
                        {
                            for (int j = 0; j < 12; j++)
                            {
                                // A lock stays visible on every tile except Dong tiles.
                                tfLocks[1][j].gameObject.SetActive(layer.allTiles[j].type != TileType.Dong);
                            }
                        }

                        current.name = "1";
                        tfLayers[1] = current.transform;
                        tfLayers[1].parent = tf;
                        // The new layer again sits 40 units behind the promoted front layer.
                        tfLayers[1].localPosition = new Vector3(0, 0, tfLayers[0].localPosition.z + LAYER_NEXT_Z);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the given lock array through GameScene only when the ball is not in a God status, the
    /// layer has dong tiles and ignoreCount is positive.
    /// </summary>
    private void CheckDong(LayerData nowLayer, Transform[] tfs)
    {
        if (BallNowAddStatus.GetInstance().ballAddStatus == BallAddStatus.God10 ||
        BallNowAddStatus.GetInstance().ballAddStatus == BallAddStatus.God20 ||
        BallNowAddStatus.GetInstance().ballAddStatus == BallAddStatus.God30)
        {
            return;
        }
        if (nowLayer.dongTilesCount > 0 && BallNowAddStatus.GetInstance().ignoreCount > 0)
        {
            GameScene.instance.displayLock(tfs);
        }
    }

    /// <summary>
    /// Unsubscribes both handlers and clears checkHitCallBack subscribers. Layer objects under tf
    /// are not destroyed here.
    /// </summary>
    public void Destroy()
    {
        BallNowAddStatus.GetInstance().BallAddStatusChange -= BallAddStatusChangeHandler;
        GamerData.GetInstance().SlowChangeEvent -= SlowChange;
        checkHitCallBack = null;
    }
    /// <summary>
    /// Creates the shared instance lazily on first call and returns the same one after that.
    /// </summary>
    public static LayerMoveCtrl GetInstance()
    {
        if (_instance == null)
        {
            _instance = new LayerMoveCtrl();
        }
        return _instance;
    }
}
