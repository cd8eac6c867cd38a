/*
 * Plays sound effects as one-shots on the object's AudioSource. Every play method first checks the
 * static soundEnabled flag, and most also check that their clip is assigned. Only the first
 * instance to run Start survives and persists across scenes; Instance finds the object through
 * GS.FindObj on first access and caches it.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
	#region Clip properties.
	public AudioClip buyEnergyClip;
	public AudioClip buttonSound1;
	public AudioClip slidingClip1;
	public AudioClip effect1Clip;
	#endregion

	public AudioClip clickSound;
    public AudioClip S002openCloseWindowSound;
    public AudioClip S003foundSearchObject;
    public AudioClip S004levelUp;
    public AudioClip S005takeEnergy;
    public AudioClip S006takeMoney;
    public AudioClip S007takeExp;
    public AudioClip S008roomSuccess;
    public AudioClip S009roomFail;
    public AudioClip S013buyItem;
    public AudioClip S014useBonus;
    public AudioClip S015useTool;
	
	public AudioClip S016explodeNeighboors;
	public AudioClip S017electricalCross;
	public AudioClip S018explodeAllOnField;
	public AudioClip S019moveObjectsOnField;
	public AudioClip S020removeChainOfObjects;

	#region Multiton code.
	/// <summary>
	/// Cached by Instance on first access and apart from the started gate, so Instance can return
	/// an object whose Start has not run yet.
	/// </summary>
	static SoundController _inst;
	static bool started = false;
	
	public static SoundController Instance
	{
		get
		{
			if (!_inst)
			{
				_inst = GS.FindObj<SoundController>();
			}
			return _inst;
		}
	}
	#endregion
    #region Init.
    /// <summary>
    /// currentSource is set only here, so the play methods need Start to have run on this instance.
    /// </summary>
    void Start()
    {
        #region Multiton code.
		if (!started)
		{
			started = true;
		}
		else
		{
			Destroy(this.gameObject);
			return;
		}
        #endregion
		DontDestroyOnLoad(this.gameObject);
		currentSource = this.GetComponent<AudioSource>();
    }
    #endregion
	private AudioSource currentSource;


	public void ExplodeNeighboors()
	{
		if (SoundController.soundEnabled)
		{
			if (this.S016explodeNeighboors)
			{
				currentSource.PlayOneShot(this.S016explodeNeighboors);
			}
		}
	}
	
	
	public void ElectricalCross()
	{
		if (SoundController.soundEnabled)
		{
			if (this.S017electricalCross)
			{
				currentSource.PlayOneShot(this.S017electricalCross);
			}
		}
	}
	
	public void ExplodeAllOnField()
	{
		if (SoundController.soundEnabled)
		{
			if (this.S018explodeAllOnField)
			{
				currentSource.PlayOneShot(this.S018explodeAllOnField);
			}
		}
	}
	public void DropObjectsOnField()
	{
		if (SoundController.soundEnabled)
		{
			if (this.S019moveObjectsOnField)
			{
				currentSource.PlayOneShot(this.S019moveObjectsOnField);
			}
		}
	}
	
	public void RemoveChain()
	{
		if (SoundController.soundEnabled)
		{
			if (this.S020removeChainOfObjects)
			{
				print("Use remove chain sound");
				currentSource.PlayOneShot(this.S020removeChainOfObjects);
			}
		}
	}
	
	#region Additional sound methods.
	/// <summary>
	/// Unlike the methods above and below, these do not check that their clip is assigned.
	/// </summary>
	public void PlayBuyEnergyClip()
	{
		if (SoundController.soundEnabled)
		{
			currentSource.PlayOneShot(this.buyEnergyClip);	
		}
	}
	
	public void PlayButtonSound1()
	{
		if (SoundController.soundEnabled)
		{
			currentSource.PlayOneShot(this.buttonSound1);
		}
	}
	
	public void PlaySlidingSound1()
	{
		if (SoundController.soundEnabled)
		{
			currentSource.PlayOneShot(this.slidingClip1);
		}
	}
	
	public void PlayEffect1Sound()
	{
		if (SoundController.soundEnabled)
		{
			currentSource.PlayOneShot(this.effect1Clip);
		}
	}
	#endregion
	
	/// <summary>
	/// The log line runs before the sound check, so it prints even while sound is off.
	/// </summary>
	public void PlayClickSound()
	{
		print("click sound playing");
		if (SoundController.soundEnabled)
		{
			currentSource.PlayOneShot(this.clickSound);
		}
	}

	public void OpenCloseWindow()
	{
		if (SoundController.soundEnabled && this.S002openCloseWindowSound)
		{
			currentSource.PlayOneShot(this.S002openCloseWindowSound);
		}
	}
	
	public void FoundSearchObject()
	{
		if (SoundController.soundEnabled && this.S003foundSearchObject)
		{
			currentSource.PlayOneShot(this.S003foundSearchObject);
		}
	}
	
	public void LevelUp()
	{
		if (SoundController.soundEnabled && this.S004levelUp)
		{
			currentSource.PlayOneShot(this.S004levelUp);
		} 
	}
	public void TakeEnergy()
	{
		if (SoundController.soundEnabled && this.S005takeEnergy)
		{
			currentSource.PlayOneShot(this.S005takeEnergy);
		}
	}
	
	public void TakeMoney()
	{
		if (SoundController.soundEnabled && this.S006takeMoney)
		{
			currentSource.PlayOneShot(this.S006takeMoney);
		}
	}
	
	public void TakeExp()
	{
		if (SoundController.soundEnabled && this.S007takeExp)
		{
			currentSource.PlayOneShot(this.S007takeExp);
		}
	}

	public void RoomSuccess()
	{
		if (SoundController.soundEnabled && this.S008roomSuccess)
		{
			currentSource.PlayOneShot(this.S008roomSuccess);
		}
	}
	
	public void RoomFail()
	{
		if (SoundController.soundEnabled && this.S009roomFail)
		{
			currentSource.PlayOneShot(this.S009roomFail);
		}
	}
	
	public void BuyItem()
	{
		if (SoundController.soundEnabled && this.S013buyItem)
		{
			print("buy item playing");
			currentSource.PlayOneShot(this.S013buyItem);
		}
	}
	
	public void UseBonus()
	{
		if (SoundController.soundEnabled && this.S014useBonus)
		{
			print("use bonus sound");
			currentSource.PlayOneShot(this.S014useBonus);
		}
	}
	
	public void UseTool()
	{
		if (SoundController.soundEnabled && this.S015useTool)
		{
			print("use tool sound");
			currentSource.PlayOneShot(this.S015useTool);
		}
	}
    
    /// <summary>
    /// Static and shared; it starts false, so nothing plays until other code sets it.
    /// </summary>
    public static bool soundEnabled;
}
