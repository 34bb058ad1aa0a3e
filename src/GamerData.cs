/*
 * Holds the state of one run: three balls, an ordered list of layers with a parallel list of
 * speeds, score, gold, and the power-ups kept in BallNowAddStatus. Init builds a run. Each
 * CheckHit call then resolves the current layer against the balls' cells and decides game over. It
 * also spends or keeps power-ups, collects items under the balls, adds score and moves on to the
 * next layer. Results reach other code through the events, which Destroy clears.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamerData {

    /// <summary>
    /// Static list of purchased item IDs; BallNowAddStatus.Init removes the pierce, ignore and God
    /// entries from it when a run starts.
    /// </summary>
    public static List<int> nowBuyedItems = new List<int>();
    private List<LayerData> allLayers;
    private List<int> speeds;

    public BallData ballA { get; private set; }

    public BallData ballB { get; private set; }

    public BallData ballC { get; private set; }

    public BallNowAddStatus ballStatus { get; private set; }

    public event Callback GameOverEvent;

    public event Callback GlodChangeEvent;

    public event Callback SlowChangeEvent;

    public event Callback ScoreChangeEvent;

    public event Callback LayerIndexChangeEvent;

    public event Callback<ItemType> ItemChangeEvent;

    /// <summary>本圈是否使用了无视道具</summary>
    private bool isUseIgnore;
    /// <summary>本圈是否使用了穿过道具</summary>
    private bool isUsePierce;

    /// <summary>当前所在的圈数</summary>
    public int nowLayerIndex{get;private set;}

    /// <summary>当前拥有的分数</summary>
    public int score { get; private set; }

    /// <summary>当前拥有的金币</summary>
    public int glod { get; private set; }

    /// <summary>当前所在圈</summary>
    public LayerData nowLayer { get; private set; }

    /// <summary>
    /// Must run before CheckHit or GetSpeed, since it fills allLayers and speeds and sets nowLayer
    /// to the first layer.
    /// </summary>
    public void Init()
    {
        ballStatus = BallNowAddStatus.GetInstance();
        ballStatus.Init();

        // Cell indexes are 1-based: tile lookups read allTiles[cellIndex - 1], so ballA in cell 6
        // reads tile index 5.
        ballA = new BallData(BallData.BallType.ba);
        ballA.cellIndex = 6;

        ballB = new BallData(BallData.BallType.bb);
        ballB.cellIndex = 7;

        ballC=new BallData(BallData.BallType.bc);
        ballC.cellIndex=7;

        glod = 0;
        score = 0;
        nowLayerIndex = 0;

        allLayers = LayerRandom.GetAllRandomLayerData();

        // speeds refers to the same list as LayerRandom.speeds, so the guide inserts below add to
        // that list too.
        speeds = LayerRandom.speeds;

        // Prepends five guide layers, each with a speed copied from speeds[0]. After the first
        // insert, speeds[0] is already that copy, so all five match the original first speed and
        // the two lists stay aligned by index.
        if (Guide.isGuide)
        {
            allLayers.Insert(0, LayerData.GetGuideLayerData1());
            speeds.Insert(0, speeds[0]);

            allLayers.Insert(1, LayerData.GetGuideLayerData2());
            speeds.Insert(1, speeds[0]);

            allLayers.Insert(2, LayerData.GetGuideLayerData3());
            speeds.Insert(2, speeds[0]);

            allLayers.Insert(3, LayerData.GetGuideLayerData4());
            speeds.Insert(3, speeds[0]);

            allLayers.Insert(4,LayerData.GetGuideLayerData5());
            speeds.Insert(4, speeds[0]);
        }

        nowLayer=allLayers[nowLayerIndex];
    }

    /// <summary>
    /// Reads the speed at nowLayerIndex, which relies on speeds and allLayers having matching
    /// positions.
    /// </summary>
    public int GetSpeed()
    {
        return speeds[nowLayerIndex];
    }

    private void AddItem(BallAddStatus status)
    {
        if (status==BallAddStatus.Pierce)
        {
            ballStatus.GainPierce();
            if (ItemChangeEvent!=null)
            {
                ItemChangeEvent(ItemType.Pierce);
            }
        } 
        else if (status==BallAddStatus.Ignore)
        {
            ballStatus.GainIgnore();
            if (ItemChangeEvent!=null)
            {
                ItemChangeEvent(ItemType.Ignore);
            }
        }
    }

    public LayerData GetNextLayer()
    {
        return allLayers[nowLayerIndex+1];
    }

    //碰撞检测
    public void CheckHit()
    {
        isUseIgnore = false;
        isUsePierce = false;

        //判断球的状态 如果不是无敌，则判断通道是否有洞
        if (ballStatus.ballAddStatus==BallAddStatus.God10 || ballStatus.ballAddStatus == BallAddStatus.God20 || ballStatus.ballAddStatus == BallAddStatus.God30)
        {
        }
        else
        {
            // While invincible none of the death checks run, so no pierce or ignore charge is
            // claimed for this layer.
            if (!CheckPassHaveDong(nowLayer))
            {
                GameOver();
                return;
            }
            //球A撞到实心格子时,视为碰撞
            if (CheckGameOver(ballA, nowLayer))
            {
                GameOver();
                return;
            }
            //球A和球B在一个格中 一个检测到了死亡 另一个就不需要检测 而当前格子的内容也发生了变化
            if (ballA.cellIndex!=ballB.cellIndex && CheckGameOver(ballB, nowLayer))
            {
                GameOver();
                return;
            }
        }
        //判断球所在格子内的道具
        CheckItems(ballA, nowLayer);

        // When both balls share a cell, the tile is checked once, so its item is taken only once.
        if (ballA.cellIndex!=ballB.cellIndex)
        {
            CheckItems(ballB, nowLayer);
        }
        // Counts down invincibility before advancing; a God10 picked up in this same call already
        // counts this layer, leaving statusUseCount at 1.
        ballStatus.PassLayer();

        // Charges are spent only after CheckItems, so a pierce or ignore tile taken in the same
        // layer can cancel the spending instead of adding a charge.
        if (isUsePierce)
        {
            AchievementManager.GetInstance().AddProgress("L", 1);
            ballStatus.UsePierce();
            if (ItemChangeEvent!=null)
            {
                ItemChangeEvent(ItemType.Pierce);
            }
        }
        if (isUseIgnore)
        {
            ballStatus.UseIgnore();
            if (ItemChangeEvent != null)
            {
                ItemChangeEvent(ItemType.Ignore);
            }
        }

        if (nowLayer.dongTilesCount > 0)
        {
            AchievementManager.GetInstance().AddProgress("e", 1);
        }
        // Adds the speed level times 100; at level 3 that is 300 points per layer passed.
        score += (int)SpeedConfig.GetLevel(LayerMoveCtrl.GetInstance().speed)*100;
        if (ScoreChangeEvent!=null)
        {
            ScoreChangeEvent();
        }
        // The new index is read from allLayers at once, so the list needs an entry beyond each
        // layer that is checked.
        nowLayerIndex++;
        nowLayer=allLayers[nowLayerIndex];
        if (LayerIndexChangeEvent!=null)
        {
            LayerIndexChangeEvent();
        }
    }

    //检测当前圈的洞
    private bool CheckPassHaveDong(LayerData nowLayer)
    {
        // Returns true when the layer has no holes, or an ignore charge exists (flagged for
        // spending), or both balls sit on hole tiles. With holes present, no ignore charge, ball A
        // on a hole and ball B on any other tile, it returns false and the run ends.
        int oldDongCount = nowLayer.dongTilesCount;
        if (oldDongCount == 0)
        {
            return true;
        } else if (oldDongCount > 0)
        {
            if (ballStatus.ignoreCount > 0)
            {
                isUseIgnore = true;
                return true;
            }
            else
            {
                if (nowLayer.allTiles[ballA.cellIndex - 1].type==TileType.Dong && nowLayer.allTiles[ballB.cellIndex - 1].type == TileType.Dong)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>检测球是否撞击到了墙壁</summary>
    private bool CheckGameOver(BallData ball,LayerData nowLayer)
    {
        // Only a Solid tile can kill. Once one ball has claimed a pierce charge in this layer, the
        // other ball passes solid tiles too, so one charge covers both balls.
        TileData tile = nowLayer.allTiles[ball.cellIndex - 1];
        if (tile.type==TileType.Solid)
        {

            if (isUsePierce)
            {
                return false;
            }
            else
            {
                if (ballStatus.pierceCount > 0)
                {
                    isUsePierce = true;
                    return false;
                }
            }
            return true;
        }
        return false;
    }


    /// <summary>
    /// 碰撞到道具
    /// </summary>
    private void CheckItems(BallData ball,LayerData nowLayer)
    {
        // Empty tiles return before anything is reported or collected.
        TileData tile=nowLayer.allTiles[ball.cellIndex-1];
        if (tile.type==TileType.None)
        {
            return;
        }
        AndroidInterFace.instance.SendGoogleAnalytics("GetItem " + tile.type);
        if (tile.type==TileType.pierce)
        {
            //如果本圈使用了穿过道具，则抵消使用，不再添加
            AudioManager.PlayGetItemSound();
            // A pierce already claimed this layer is cancelled instead of a new charge being
            // added, so the pickup leaves the charge count where it was.
            if (isUsePierce)
            {
                AchievementManager.GetInstance().AddProgress("L", 1);
                isUsePierce = false;
            }
            else
            {
                AddItem(BallAddStatus.Pierce);
            }
            AchievementManager.GetInstance().SaveItem((int)tile.type);
        }
        else if (tile.type==TileType.Ignore)
        {
            AudioManager.PlayGetItemSound();
            // Both branches add the same achievement progress; the difference is whether a claimed
            // charge is kept or a new one is gained.
            if (isUseIgnore)
            {
                AchievementManager.GetInstance().AddProgress("m", 1);
                isUseIgnore = false;
            }
            else
            {
                AchievementManager.GetInstance().AddProgress("m", 1);
                AddItem(BallAddStatus.Ignore);
            }
            AchievementManager.GetInstance().SaveItem((int)tile.type);
        }
        else if (tile.type==TileType.God10)
        {
            // While invincible, God10 and Slow tiles have no effect, but they are still passed to
            // SaveItem.
            if (ballStatus.ballAddStatus == BallAddStatus.God10 || ballStatus.ballAddStatus == BallAddStatus.God20 || ballStatus.ballAddStatus == BallAddStatus.God30)
            {
                //当前为无敌状态 则无法获取该道具
            }
            else {
                AudioManager.PlayGetItemSound();

                ballStatus.ChangeBallItemType(BallAddStatus.God10);
            }
            AchievementManager.GetInstance().SaveItem((int)tile.type);
        }
        else if (tile.type == TileType.Slow) {
            if (ballStatus.ballAddStatus == BallAddStatus.God10 || ballStatus.ballAddStatus == BallAddStatus.God20 || ballStatus.ballAddStatus == BallAddStatus.God30)
            {
                //当前为无敌状态 则无法获取该道具
            }
            else {
                AudioManager.PlayGetItemSound();
                AchievementManager.GetInstance().AddProgress("k", 1);
                if (SlowChangeEvent!=null)
                {
                    SlowChangeEvent(); 
                }
            }
            AchievementManager.GetInstance().SaveItem((int)tile.type);
        }
        else if (tile.type==TileType.Glod) {
            AudioManager.PlayGetItemSound();
            // Each gold tile adds 1 to glod, while a score tile adds the configured TilesConfig
            // value.
            glod+=1;
            if (GlodChangeEvent!=null)
            {
                GlodChangeEvent();
            }
            AchievementManager.GetInstance().AddProgress("n", 1);
            AchievementManager.GetInstance().SaveItem((int)tile.type);
        }
        else if (tile.type==TileType.Score)
        {
            AudioManager.PlayGetItemSound();
            score+=TilesConfig.GetValue(TileType.Score);
            if (ScoreChangeEvent!=null)
            {
                ScoreChangeEvent();
            }
            AchievementManager.GetInstance().SaveItem((int)tile.type);
        }
    }

    private void GameOver()
    {
        Debug.Log("GameOver()");
        if (GameOverEvent!=null)
        {
            GameOverEvent();
        }
    }

    /// <summary>
    /// Also clears the subscribers of the shared BallNowAddStatus; stored values are reset only by
    /// the next Init.
    /// </summary>
    public void Destroy()
    {
        GameOverEvent = null;
        GlodChangeEvent=null;
        SlowChangeEvent=null;
        ScoreChangeEvent=null;
        LayerIndexChangeEvent=null;
        ItemChangeEvent = null;
        BallNowAddStatus.GetInstance().Destroy();
    }
    private static GamerData _instance;

    public static GamerData GetInstance()
    {
        if (_instance==null)
        {
            _instance=new GamerData();
        }
        return _instance;
    }
}
