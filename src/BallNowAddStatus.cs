/*
 * Tracks the ball's temporary power-ups: pierce charges capped at 2, ignore charges capped at 10,
 * and an invincible status (God10, God20 or God30) that lasts that many passed layers. Init seeds
 * this state from the purchased item IDs in GamerData.nowBuyedItems. The Gain and Use methods
 * adjust the counts, ChangeBallItemType starts or ends invincibility, and PassLayer counts it
 * down. Each change raises its own event, and one shared instance comes from GetInstance.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallNowAddStatus {
    public event Callback PierceChange;
    public event Callback IgnoreChange;
    public event Callback BallAddStatusChange;
    /// <summary>
    /// Raised by PassLayer before any switch back to None, so a listener sees the count that just
    /// ended the status, such as 10 for God10.
    /// </summary>
    public event Callback BallAddStatusCountChange;
    //当前拥有的球的增加状态
    public BallAddStatus ballAddStatus { get; private set; }
    //当前道具使用的合计次数
    public int statusUseCount { get; set; }
    //当前道具允许最大使用的次数
    public int statusUseMaxCount { get; private set; }

    public int pierceCount { get; private set; }

    public int ignoreCount { get; private set; }

    /// <summary>
    /// Resets every counter and the status, then applies pre-bought items; the shared instance
    /// otherwise keeps the last round's state.
    /// </summary>
    public void Init()
    {
        ballAddStatus=BallAddStatus.None;
        statusUseCount = 0;
        statusUseMaxCount = 0;
        pierceCount = 0;
        ignoreCount =0;
        List<int> itemList = GamerData.nowBuyedItems;
        int itemId;
        ItemType type=ItemType.None;
        // Walks backwards so RemoveAt(i) only shifts entries already visited. Bought ignore or
        // pierce items set the count to exactly 1 rather than adding to it. If several God items
        // were bought, the one at the lowest index is applied last and wins.
        for (int i = itemList.Count-1; i >=0; i--)
        {
            itemId = itemList[i];
            type = ItemConfig.GetType(itemId);
            switch (type)
            {
                case ItemType.Ignore:
                    ignoreCount = 1;
                    itemList.RemoveAt(i);
                    break;
                case ItemType.Pierce:
                    pierceCount = 1;
                    itemList.RemoveAt(i);
                    break;
                case ItemType.God10:
                    ChangeBallItemType(BallAddStatus.God10);
                    itemList.RemoveAt(i);
                    break;
                case ItemType.God20:
                    ChangeBallItemType(BallAddStatus.God20);
                    itemList.RemoveAt(i);
                    break;
                case ItemType.God30:
                    ChangeBallItemType(BallAddStatus.God30);
                    itemList.RemoveAt(i);
                    break;
            }
        }
    }

    public void GainPierce()
    {
        pierceCount++;
        if (pierceCount>2)
        {
            pierceCount=2;
        }
        Debug.Log("GainPierce() "+pierceCount);
        if (PierceChange != null)
        {
            PierceChange();
        }
    }

    public void UsePierce() {
        pierceCount--;
        if (pierceCount < 0) {
            pierceCount = 0;
        }
        Debug.Log("UsePierce() " + pierceCount);
        if (PierceChange != null) {
            PierceChange();
        }
    }

    public void GainIgnore()
    {
        ignoreCount++;
        if (ignoreCount>10)
        {
            ignoreCount=10;
        }
        Debug.Log("GainIgnore() " + ignoreCount);
        if (IgnoreChange != null)
        {
            IgnoreChange();
        }
    }
    public void UseIgnore()
    {
        ignoreCount--;
        if (ignoreCount < 0)
        {
            ignoreCount = 0;
        }
        Debug.Log("UseIgnore() " + ignoreCount);
        if (IgnoreChange != null)
        {
            IgnoreChange();
        }
    }

    /// <summary>
    /// Always resets statusUseCount to 0, so choosing the same God status again restarts its
    /// countdown. A status outside these four cases leaves ballAddStatus and statusUseMaxCount as
    /// they were, but still resets the count and raises the event.
    /// </summary>
    public void ChangeBallItemType(BallAddStatus status)
    {
        statusUseCount = 0;
        switch (status)
        {
            case BallAddStatus.None:
                statusUseMaxCount = 0;
                ballAddStatus = BallAddStatus.None;
                break;
            case BallAddStatus.God10:
                statusUseMaxCount = 10;
                ballAddStatus = BallAddStatus.God10;
                break;
            case BallAddStatus.God20:
                statusUseMaxCount = 20;
                ballAddStatus = BallAddStatus.God20;
                break;
            case BallAddStatus.God30:
                statusUseMaxCount = 30;
                ballAddStatus = BallAddStatus.God30;
                break;
        }
        // Only entering an invincible status adds achievement progress; the reset to None from
        // PassLayer does not.
        if (status==BallAddStatus.God10||status==BallAddStatus.God20||status==BallAddStatus.God30)
        {
            AchievementManager.GetInstance().AddProgress("j", 1);
        }
        if (BallAddStatusChange!=null)
        {
            BallAddStatusChange();
        }
    }

    /// <summary>
    /// Called once per passed layer. With God20, statusUseMaxCount is 20; the 20th call raises the
    /// count to 20 and fires the count event, then ChangeBallItemType(None) sets both values back
    /// to 0.
    /// </summary>
    public void PassLayer()
    {
        if (ballAddStatus != BallAddStatus.None)
        {
            if (ballAddStatus==BallAddStatus.God10 || ballAddStatus == BallAddStatus.God20 || ballAddStatus == BallAddStatus.God30)
            {
                statusUseCount++;
                if (BallAddStatusCountChange!=null)
                {
                    BallAddStatusCountChange();
                }
                if (statusUseCount==statusUseMaxCount)
                {
                    ChangeBallItemType(BallAddStatus.None);
                }
            }
        }
    }

    /// <summary>
    /// Clears only the subscribers; counts and status stay until the next Init.
    /// </summary>
    public void Destroy()
    {
        PierceChange = null;
        IgnoreChange= null;
        BallAddStatusChange = null;
        BallAddStatusCountChange = null;
    }
    private static BallNowAddStatus _instance;
    public static BallNowAddStatus GetInstance()
    {
        if (_instance==null)
        {
            _instance=new BallNowAddStatus();
        }
        return _instance;
    }
}
