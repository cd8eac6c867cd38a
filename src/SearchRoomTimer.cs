/*
 * Runs a countdown and shows it as text on the SpriteText of the same GameObject. StartTimer sets
 * the remaining time. Update then subtracts frame time, scaled by a multiplier, but only while U's
 * window stack is empty. It rewrites the text at each whole-second step. At zero it stops and
 * notifies every SearchTimerCompletedHandler in the scene. Two temporary effects can be applied: a
 * speed multiplier and a pause. Each is accepted only in the Normal state and ends after its own
 * interval of real seconds. A separate projector effect enlarges a spotlight and restores it after
 * a countdown-scaled duration.
 */
using UnityEngine;

[AddComponentMenu("MysteryManor/SearchSystem/Search Timer")]
public class SearchRoomTimer : Singleton<SearchRoomTimer>
{
    /// <summary>
    /// mCurrentTimerEffect starts at ChangeTimeKoef, the enum's zero value, until StartTimer sets
    /// Normal. So SetMultiplier and SetPause are ignored before the timer is started.
    /// </summary>
    public enum TimerEffect
    {
        ChangeTimeKoef,
        PauseTimer,
        Normal,
        Disabled

    }

    /// <summary>
    /// This cache is separate from the one kept by Singleton&lt;T&gt;.GetSingleton. Instance fills
    /// it by searching the scene.
    /// </summary>
    static SearchRoomTimer _inst = null;

    /// <summary>
    /// Stays -1 until StartTimer runs.
    /// </summary>
    float mTimerInterval = -1.0f;

    bool mTimerStarted = false;
    
    /// <summary>
    /// Adds unscaled seconds while the timer runs with no window open, and keeps adding during a
    /// pause.
    /// </summary>
    float mConstTimer;

    float mTimerMultiplier =  1.0f;

    bool mChangeKoefEnabled = false;
    float mChangeKoefTimer = 0.0f;
    /// <summary>
    /// Remaining countdown seconds. Each unpaused frame lowers it by deltaTime times
    /// mTimerMultiplier.
    /// </summary>
    float mBaseTimer;
    float mKoefChangeInterval;

    bool mPausedTimerEnabled = false;
    float mPauseTimer = 0.0f;
    float mPauseIntreval;

    bool mWindowStackIsEmpty = true;

    /// <summary>
    /// Mirrors U.WindowStackIsEmpty and is refreshed at the top of every Update.
    /// </summary>
    bool mWindowStackEmpty = true;
    

    TimerEffect mCurrentTimerEffect;
    

    SpriteText mSpriteText;
    Color mBaseColor;

	public bool mProjectorEffectEnabled = false;
	float mProjectorTimer = 0.0f;
	float mProjectorEffectTime;

    GameObject mTextEffectObjPrefab;

    
    public static SearchRoomTimer Instance 
    {
        get 
        {
            if( !_inst)
            {
                _inst = U.FindObjectOfType<SearchRoomTimer>();
            }
            return _inst;
        }
    }

    public void SetProjectorEffect(float time)
    {
        mProjectorEffectEnabled = true;
        mProjectorTimer = 0;
        mProjectorEffectTime = time;

        if (NightSpotlight.GetSingleton(false))
        {
            NightSpotlight.GetSingleton(false).SetLargeSize(5);
        }
    }

    public TimerEffect CurrentEffect 
    {
        get { return mCurrentTimerEffect; }
    }

    public float Interval 
    {
        get { return mTimerInterval; }
    }

    /// <summary>
    /// Must run before SetMultiplier or SetPause, because it fetches mSpriteText, which they
    /// recolor. It also needs a SpriteText on the same GameObject. It resets only the multiplier
    /// timer, not any pause or projector state.
    /// </summary>
    public void StartTimer(float pTimerInterval)
    {
        mTimerInterval = pTimerInterval;
        mChangeKoefTimer = 0.0f;
        
        mBaseTimer = mTimerInterval;

        mTimerStarted = true;

        mSpriteText = GetComponent<SpriteText>();
        mBaseColor = mSpriteText.Color;

        UpdateText(Mathf.CeilToInt(mTimerInterval));

        mCurrentTimerEffect = TimerEffect.Normal;
    }

    /// <summary>
    /// Example: multValue 2 and pInterval 5 make the countdown drop 10 seconds over 5 real seconds,
    /// then the normal speed and color return.
    /// </summary>
    public void SetMultiplier(float multValue, float pInterval)
    {
        if( mCurrentTimerEffect == TimerEffect.Normal)
        {
            mTimerMultiplier = multValue;

            mChangeKoefTimer = 0.0f;
            mKoefChangeInterval = pInterval;

            mChangeKoefEnabled = true;
            mCurrentTimerEffect = TimerEffect.ChangeTimeKoef;
            mSpriteText.SetColor(Color.red);
        }
    }

    /// <summary>
    /// While paused, neither the countdown nor the projector timer advances. The pause timer counts
    /// unscaled seconds up to pPauseInterval.
    /// </summary>
    public void SetPause(float pPauseInterval)
    {
        if( mCurrentTimerEffect == TimerEffect.Normal)
        {
            mCurrentTimerEffect = TimerEffect.PauseTimer;
            mPauseIntreval = pPauseInterval;

            mPauseTimer = 0.0f;
            mPausedTimerEnabled = true;
            mSpriteText.SetColor(Color.red);
        }
    }

    public bool TimerEnabled()
    {
        return mTimerStarted && (mCurrentTimerEffect != TimerEffect.Disabled);
    }

    public void DisableTimer()
    {
        mTimerStarted = false;
        mCurrentTimerEffect = TimerEffect.Disabled;
    }
    
    /// <summary>
    /// Resumes from the current remaining time rather than restarting from the interval.
    /// </summary>
    public void EnableTimer()
    {
        mTimerStarted = true;
        mCurrentTimerEffect = TimerEffect.Normal;
    }

	void Update()
	{
        if(U.WindowStackIsEmpty && !mWindowStackEmpty)
        {
            mWindowStackEmpty = true;
        }
        else if(!U.WindowStackIsEmpty && mWindowStackEmpty)
        {
            mWindowStackEmpty = false;            
        }

        // While any window is on the stack, every timer freezes, including the effect and
        // projector timers.
        if (mWindowStackEmpty)
        {
            if( mTimerStarted)
            {
                mConstTimer+= Time.deltaTime;

                if( mChangeKoefEnabled)
                {
                    // Uses unscaled time, so the multiplier effect lasts pInterval real seconds
                    // whatever the multiplier is.
                    mChangeKoefTimer+= (Time.deltaTime);

                    if( mChangeKoefTimer >= mKoefChangeInterval)
                    {
                        mTimerMultiplier = 1.0f;
                        mChangeKoefEnabled = false;
                        mCurrentTimerEffect = TimerEffect.Normal;
                        mSpriteText.SetColor(mBaseColor);
                    }
                }

                if (!mPausedTimerEnabled)
                {
                    // Example: remaining time moving from 10.02 to 9.98 changes the ceiling from
                    // 11 to 10, so the text becomes 10. A frame that crosses two whole seconds at
                    // once gives a difference of 2 and leaves the text unchanged that frame.
                    int mRoundTime = Mathf.CeilToInt(mBaseTimer);

                    mBaseTimer -= Time.deltaTime * mTimerMultiplier;

                    int mRoundNewTime = Mathf.CeilToInt(mBaseTimer);

                    if (System.Math.Abs(mRoundTime - mRoundNewTime) == 1)
                    {
                        UpdateText(mRoundNewTime);
                    }
						
					if (mProjectorEffectEnabled) {
						// Scaled by the multiplier, so a doubled countdown speed also ends the
						// projector effect sooner.
						mProjectorTimer += (Time.deltaTime*mTimerMultiplier);
						if (mProjectorTimer >= mProjectorEffectTime) {
                            Debug.Log("asdaasasdd1");

                            // Non-HD screens restore LightSpot and HD screens restore
                            // NightSpotlight. SetProjectorEffect enlarges only NightSpotlight.
                            if (!DeviceManager.isScreenHD())
                            {
                                if (LightSpot.GetSingleton(false))
                                {
                                    Debug.Log("asdaasasdd2");
                                    LightSpot.GetSingleton(false).SetNormalSize();
                                }
                            }
                            else
                            {
                                if (NightSpotlight.GetSingleton(false))
                                {
                                    Debug.Log("asdaasasdd3");
                                    NightSpotlight.GetSingleton(false).SetNormalSize();
                                }
                            }

							mProjectorEffectEnabled = false;
						}
					}
						
                    if (mBaseTimer <= 0.0f)
                    {
                        // Clearing the started flag first makes completion fire once, because
                        // later frames skip the countdown.
                        mTimerStarted = false;

                        OnTimerCompleted();
                    }
                }
                else
                {
                    mPauseTimer+= Time.deltaTime;

                    if( mPauseTimer >= mPauseIntreval)
                    {
                        mPausedTimerEnabled = false;
                        mCurrentTimerEffect = TimerEffect.Normal;
                        mSpriteText.SetColor(mBaseColor);
                    }
                }
            }
        }
	}

	void OnTimerCompleted()
	{
        // Handlers are looked up by scene search at the moment of completion, so only objects
        // present then are notified.
        SearchTimerCompletedHandler[] mHandlers = U.FindObjectsOfType<SearchTimerCompletedHandler>();
        for(int i = 0; i < mHandlers.Length; i++)
        {
            mHandlers[i].OnSearchTimerCompleted();
        }
	}

	/// <summary>
	/// Uses elements 1 and 2 of SEC2HMS, which are minutes and seconds. Example: 125 gives [0,2,5]
	/// and the text "02:05".
	/// </summary>
	void UpdateText(int seconds)
	{
		int[] arr = U.SEC2HMS(seconds);
		string result_hours = U.FormatIntegerIntoTwoDigit(arr[1]);
		string result_minutes = U.FormatIntegerIntoTwoDigit(arr[2]);

		string result = result_hours + ":" + result_minutes;
		mSpriteText.Text = result;
	}

    public float Timer
    {
        get { return mBaseTimer; }
    }

    /// <summary>
    /// Elapsed countdown time, counted in scaled seconds. Example: interval 300 and remaining 240.5
    /// give 59.5.
    /// </summary>
    public float SearchTime
    {
        get { return mTimerInterval - mBaseTimer; }
    }

    public float GetRemainSeconds()
	{
		return Timer;
	}
}
