/// <summary>
/// Holds one timer's state: its ID, elapsed-time counters, a three-argument or argument-less
/// callback, a frequency and an unregister flag.
/// </summary>
public class TimerInfo
{
    public uint timerID;
	public float totalElapseTime;				//总的经过时间
	public float elapseTime;					//距离上次回调的间隔时间
	public float lastRunElapse;					//距离上次执行时间
	public float time;
	public Callback<uint, float, float> callback;
	public Callback simpleCallback;
	public int Frequency;						//频率

	public bool isUnRegister;
}
