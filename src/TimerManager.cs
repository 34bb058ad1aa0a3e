/*
 * Runs interval timers driven by a static Update call that must be made with the frame's elapsed
 * time. Register queues a timer in addsTimers and returns an id starting at 100; Update ticks only
 * timers already in timer_manager, then merges the queue and deletes timers listed in delTimers.
 * Deferring adds and deletes lets callbacks register or unregister timers while the main
 * dictionary is being enumerated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TimerManager
{
    private static Dictionary<uint, TimerInfo> timer_manager = new Dictionary<uint, TimerInfo>();
    private static Dictionary<uint, TimerInfo> addsTimers = new Dictionary<uint, TimerInfo>();
    private static uint g_timerID = 100;
    static List<uint> delTimers = new List<uint>();

    /// <summary>
    /// A Frequency above zero is the number of firings; zero or below never counts down, so the
    /// timer repeats until unregistered. The callback gets the id, the time since its last firing,
    /// and the total time.
    /// </summary>
    public static uint Register(float interval, Callback<uint, float, float> callback, int Frequency)
    {
        TimerInfo timerinfo = new TimerInfo();
        timerinfo.time = interval;
        timerinfo.callback = callback;
        timerinfo.Frequency = Frequency;
        timerinfo.timerID = g_timerID;
        timerinfo.elapseTime = 0;
        timerinfo.totalElapseTime = 0;
        timerinfo.lastRunElapse = 0;
        addsTimers.Add(timerinfo.timerID, timerinfo);
        g_timerID++;
        return timerinfo.timerID;
    }

    public static uint Register(float interval, Callback callback, int Frequency)
    {
        TimerInfo timerinfo = new TimerInfo();
        timerinfo.time = interval;
        timerinfo.simpleCallback = callback;
        timerinfo.Frequency = Frequency;
        timerinfo.timerID = g_timerID;
        timerinfo.elapseTime = 0;
        timerinfo.totalElapseTime = 0;
        timerinfo.lastRunElapse = 0;
        addsTimers.Add(timerinfo.timerID, timerinfo);
        g_timerID++;
        return timerinfo.timerID;
    }

    /// <summary>
    /// Only sets a flag; the entry is removed at the next Update that walks it, and unknown ids are
    /// ignored.
    /// </summary>
    public static void UnRegister(uint timerID)
    {
        if (addsTimers.ContainsKey(timerID))
        {
            addsTimers[timerID].isUnRegister = true;
            return;
        }
        if(!timer_manager.ContainsKey(timerID))
            return;
        timer_manager[timerID].isUnRegister = true;
    }

    public static void Update(float deltaTime)
    {
        // Global.pausedTime is added to every timer's step here and subtracted again from the
        // carry-over on firing.
        deltaTime += Global.pausedTime;
        foreach (var pair in timer_manager)
        {
            uint timerID = pair.Key;
            TimerInfo info = pair.Value;
            if(info.isUnRegister)
            {
                delTimers.Add(timerID);
                continue;
            }
            info.elapseTime += deltaTime;
            info.totalElapseTime += deltaTime;
            // Fires at most once per Update even when several intervals have passed.
            if (info.elapseTime >= info.time)
            {   
                // Leftover time carries over: interval 1, elapsed 1.3 and pausedTime 0 leave 0.3.
                info.elapseTime -= info.time + Global.pausedTime;
                if (info.simpleCallback != null)
                {
                    try
                    {
                        info.simpleCallback();
                    }
                    catch (System.Exception e) 
                    {
                        // A throwing callback is logged and its timer dropped; continue skips the
                        // other callback and the frequency count.
                        Debug.Log("################### TimerManager::Update() " + e.ToString());
                        delTimers.Add(timerID);
                        continue;
                    }
                }
                if (info.callback != null)
                {
                    try
                    {
                        info.callback(timerID, info.totalElapseTime - info.lastRunElapse, info.totalElapseTime);
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("################### TimerManager::Update() " + e.ToString());
                        delTimers.Add(timerID);
                        continue;
                    }
                }
                info.lastRunElapse = info.totalElapseTime;
                if (info.Frequency > 0)
                {
                    info.Frequency--;
                    if (info.Frequency == 0)
                    {
                        delTimers.Add(timerID);
                    }
                }
            }
        }
        // Timers registered during this Update join only now, so they first tick on the next call.
        foreach (var pair in addsTimers)
        {
            timer_manager.Add(pair.Key, pair.Value);
        }
        addsTimers.Clear();

        foreach(var timerID in delTimers)
        {
            timer_manager.Remove(timerID);
        }
        delTimers.Clear();
    }



    /// <summary>
    /// Ids are not reset, so later registrations keep counting from the last id.
    /// </summary>
    public static void Clear()
    {
        timer_manager.Clear();
        addsTimers.Clear();
        delTimers.Clear();
    }
}
