/*
 * Tracks how many free-hint videos were watched recently and turns that into a shrinking coin
 * reward. Count rises by one when a video is watched within one recovery interval of the last
 * load, falls by one for each full interval elapsed, and is clamped to 0..6. OnFreeHintLoaded
 * stamps the load time and starts the countdown that Update applies each frame. GetRewardNum
 * subtracts step × Count from the maximum but never goes below the minimum.
 */
using static Reg;
using System;
using UnityEngine;

public class FreeCoinRewardUtil : MonoSingleton<FreeCoinRewardUtil>
{
	public int Count { get; private set; }
	private const int CountThreshold = 6;
    private int maxValue;
    private int minValue;
    private DateTime loadedTime;

	private int recoveryInterval;

	private bool isCountingDown;

    private int step = 1;

    void Start ()
	{
		Count = 0;
		// MaxValue makes now - loadedTime negative until a load is stamped, so before any
		// OnFreeHintLoaded a watch always takes the increment branch.
		loadedTime = DateTime.MaxValue;
		recoveryInterval = 60;
		isCountingDown = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isCountingDown)
		{
			var now = DateTime.Now;
			var past = now - loadedTime;
			if (past.TotalSeconds >= recoveryInterval)
			{
				// Example: Count 4 with 130 s since the stamp and an interval of 60 gives 130/60
				// truncated to 2, so Count becomes 2. The stamp then resets to now, dropping the
				// leftover 10 s.
				var count = Count - (int)(past.TotalSeconds / recoveryInterval);
				UpdateCount(count);
				loadedTime = now;
				if (Count <= 0)
				{
					isCountingDown = false;
				}
			}
		}
    }

	public void AdjustCounterOnWatching()
	{
		isCountingDown = false;
		int count = Count;
		var now = DateTime.Now;
		var past = now - loadedTime;
		// Watching stops the countdown until the next load. If at least one interval has passed
		// since the load, the count decays instead of growing.
		if (past.TotalSeconds >= recoveryInterval)
		{
			count -= (int)(past.TotalSeconds / recoveryInterval);
			UpdateCount(count);
		}
		else
		{
			count += 1;
			UpdateCount(count);
		}
	}

	private void UpdateCount(int value)
	{
		if (value < 0)
		{
			value = 0;
		}
		else if (value > CountThreshold)
		{
			value = CountThreshold;
		}
		
		if (value != Count)
		{
			Count = value;
		}
	}

    public void OnFreeHintLoaded()
	{
        loadedTime = System.DateTime.Now;
		isCountingDown = true;
	}

    public int GetRewardNum()
    {
        // A maxValue of 0 or less means the limits are not read yet, so server values are fetched
        // on the first call and fixed defaults are used if the trigger is absent.
        if (maxValue <= 0)
        {
            var videoRewardConfig = ConfigController.GetServerTrigger("video_reward");
            if (videoRewardConfig != null)
            {
                maxValue = videoRewardConfig["max_value"].AsInt;
                step = videoRewardConfig["step"].AsInt;
                minValue = videoRewardConfig["min_value"].AsInt;
            }
            else
            {
                maxValue = 30;
                step = 1; 
                minValue = 25;
            }
        }

        // With the defaults 30, 1 and 25: Count 3 gives 27, while Count 6 gives 24 and is raised
        // to 25.
        int rewardNum = maxValue - step * Count;
        if (rewardNum < minValue)
        {
            rewardNum = minValue;
        }
         
        return rewardNum;
    }


}
