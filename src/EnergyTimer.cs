using UnityEngine;
using System.Collections;

public class EnergyTimer : MonoBehaviour
{
	[HideInInspector]
	public int timerSeconds = 180; //  3 mins
	public static bool started = false;

	static EnergyTimer _inst;
	public int currentTimer;

	public int GetTimerSeconds()
	{
		return 0;
	}

	public int GetCurrentTimer()
	{
		return 0;
	}

	public void SetCurrentTimer(int i)
	{
		currentTimer = i;
	}

	void OnEnable()
	{
		if(started)
			Debug.LogError("Start" + currentTimer);
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	void Start()
	{
		Debug.LogError ("work");
		if(!started)
		{
			Debug.Log("EnergyTimer : Start : GS.UserInfo.LastAccess == 0 : currentTimer = " + currentTimer);
			GetComponent<PlayerReceivedHandler>().RegisterAction(() =>
			{
				StartTimer();
			});
			StartTimer();

		}

	}

#if UNITY_EDITOR
	void OnGUI()
	{
		if(GUI.Button(new Rect(10, 10, 150, 30),"ChartBoost1"))
		{
			currentTimer = 120;
		}	
	}
#endif


	public void StartTimer()
	{
		if(!started)
		{
			if(GS.Player != null)
			{

					if(GS.Player.LastAccess == 0)
					{
						currentTimer = timerSeconds;
						StartCoroutine(Process());
					}
					else
					{
						int timeForAdd = (int)(GS.Player.CurTime - GS.Player.LastAccess);
						
						int addEnergyCount = timeForAdd / timerSeconds;

						GS.Player.AddEnergy(addEnergyCount);
						
						currentTimer = timerSeconds - timeForAdd % timerSeconds;
						
						StartCoroutine(Process());
					}
					started = true;
			}
			else
			{
				StartCoroutine(piupiu());
			}
		}
	}


	IEnumerator piupiu()
	{
		yield return new WaitForSeconds(0.5f);
		StartTimer();
	}
	
	IEnumerator Process()
	{
		while(true)
		{
			float baseWaitTime = 1;
			UpdateTimerSpeedWithBonuses(ref baseWaitTime);

			yield return new WaitForSeconds(baseWaitTime);

			currentTimer --;
			if(currentTimer < 0)
			{
				currentTimer = timerSeconds;
				GS.Player.AddEnergy(1);
				Debug.LogError("energy add");
			}

			int minutes = currentTimer / 60;
			string minStr = "0" + minutes.ToString();

			int secunds = currentTimer % 60;
			string secStr = string.Empty;

			if(secunds.ToString().Length == 1)
			{
				secStr = "0" + secunds.ToString();
			}
			else
			{
				secStr = secunds.ToString();
			}
		}
	}

	public void UpdateTimerSpeedWithBonuses(ref float baseValue)
	{
		if(GS.existPlayer())
		{
			baseValue = baseValue * GamePlay.getBonusEnergyTimerMultiplier();
		}
	}


	#region STATIC
	/// <summary>
	/// Gets the current instance of this entity.
	/// </summary>
	/// <value>Instance.</value>
	public static EnergyTimer Instance
	{
		get
		{
			// If no instance is currently instatiated,
			// find one in the scene and return that.
			if (!_inst) _inst = GS.FindObj<EnergyTimer>();
			
			// Return the current instance.
			return _inst;
		}
	}
	#endregion
}
