using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Progress per progress key (AchievementConfig's PID). An achievement is done when its key's
/// progress reaches its Value, and is then reported to the platform. Progress, done achievements
/// and the kinds of item collected are saved through UserData.
/// </summary>
public class AchievementManager
{
    /// <summary>Saved data of another version is dropped at Init.</summary>
    private const int VERSION = 1;
    private const string DONE_KEY = "done";

    private Dictionary<string, int> progress = new Dictionary<string, int>();
    private List<int> doneIds = new List<int>();
    private List<int> getedItems = new List<int>();

    /// <summary>
    /// Reads the saved data again, so it may run more than once.
    /// </summary>
    public void Init()
    {
        progress.Clear();
        doneIds.Clear();
        getedItems.Clear();
        if (UserData.GetAchievementVersion() != VERSION)
        {
            UserData.SaveAchievementVersion(VERSION);
            Save();
            UserData.SaveGetedItemsData(string.Empty);
            return;
        }
        foreach (KeyValuePair<string, string> pair in AdStir.LTSV.toDictionary(UserData.GetAchievementData()))
        {
            if (pair.Key == DONE_KEY)
            {
                doneIds = ReadIds(pair.Value);
            }
            else
            {
                progress[pair.Key] = int.Parse(pair.Value);
            }
        }
        getedItems = ReadIds(UserData.GetGetedItems());
    }

    public void AddProgress(string key, int count)
    {
        SetProgress(key, GetProgress(key) + count);
    }

    public void SetProgress(string key, int count)
    {
        progress[key] = count;
        foreach (int id in AchievementConfig.idList)
        {
            if (AchievementConfig.GetFID(id) == key && !doneIds.Contains(id) && count >= AchievementConfig.GetNeedCount(id))
            {
                doneIds.Add(id);
                Social.ReportProgress(GetPlatformId(id), 100.0, ReportHandler);
            }
        }
        Save();
    }

    public int GetProgress(string key)
    {
        int count;
        return progress.TryGetValue(key, out count) ? count : 0;
    }

    public bool IsDone(int id)
    {
        return doneIds.Contains(id);
    }

    /// <summary>Records the kind of item (a TileType value) collected.</summary>
    public void SaveItem(int type)
    {
        if (!getedItems.Contains(type))
        {
            getedItems.Add(type);
            UserData.SaveGetedItemsData(string.Join(",", getedItems));
        }
    }

    /// <summary>Marks done the achievement that Game Center reports completed.</summary>
    public void SetAchievementerCompleteForGameCenter(string platformId)
    {
        foreach (int id in AchievementConfig.idList)
        {
            if (GetPlatformId(id) == platformId && !doneIds.Contains(id))
            {
                doneIds.Add(id);
            }
        }
        Save();
    }

    private static string GetPlatformId(int id)
    {
        return Global.isIOS ? AchievementConfig.GetIOSID(id) : AchievementConfig.GetAndroidID(id);
    }

    private void ReportHandler(bool success)
    {
        Debug.Log("ReportProgress() success = " + success);
    }

    private void Save()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        foreach (KeyValuePair<string, int> pair in progress)
        {
            data[pair.Key] = pair.Value.ToString();
        }
        data[DONE_KEY] = string.Join(",", doneIds);
        UserData.SaveAchievementData(AdStir.LTSV.fromDictionary(data));
    }

    private static List<int> ReadIds(string str)
    {
        List<int> ids = new List<int>();
        foreach (string s in str.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            ids.Add(int.Parse(s));
        }
        return ids;
    }

    private static AchievementManager _instance;

    public static AchievementManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AchievementManager();
        }
        return _instance;
    }
}
