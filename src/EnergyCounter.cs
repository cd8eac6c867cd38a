/*
 * Accumulates fractional energy over real time and turns it into whole energy for the player,
 * keeping the fraction in PlayerPrefs across pauses and quits. A single instance survives scene
 * loads: it restores the saved fraction in Awake and starts the tick coroutine one second later.
 */
using UnityEngine;
using System.Collections;

/*
   this script is needed toializate and delta time collecting from last session
   */
public class EnergyCounter : Singleton<EnergyCounter> {

    float deltaEnergy;

    public float DeltaEnergy {
        get {
            // Hands out the whole part and keeps the fraction: 2.37 returns 2 and leaves about
            // 0.37.
            float fr = deltaEnergy % 1f;
            int preint = (int)(deltaEnergy - fr);
            deltaEnergy = fr;
            return preint;
        }

        set {
            
            deltaEnergy = value;
        
        }
    }

    static bool mStarted = false;

    void Awake()
    {
        if (!mStarted)
        {
            mStarted = true;
            DontDestroyOnLoad(gameObject);
            GetDelta();
            StartCoroutine(WaitAndStart());
        }
        else
        {
            Destroy(this.gameObject);
            return; 
        }

    }

    //Can be changed for speed supporting
    IEnumerator cor_deltaTime() {
        while (true)
        {
            // Each tick adds 0.01, so one energy takes 100 ticks: about 123 s or about 90 s with
            // one of these bonuses, and about 180 s with neither.
            if (PlayerBonusAPI.hasActiveBonus("B00008"))
            {
                yield return new WaitForSeconds(1.23f);
                deltaEnergy += 0.01f;
                
            }
            else if (PlayerBonusAPI.hasActiveBonus("B00009"))
            {
                yield return new WaitForSeconds(0.9f);
                deltaEnergy += 0.01f;
                
            }
            else
            {
                yield return new WaitForSeconds(1.8f);
                deltaEnergy += 0.01f;
                
            }
            
            if (deltaEnergy > 1f)
            {
                // A value above 2, which a restored or externally set delta can produce, is
                // discarded rather than granted.
                if (deltaEnergy > 2f)
                {
                    Debug.LogError("perebor");
                    deltaEnergy = 0;
                   
                }
                else { 
                     Debug.LogError("addEnergy");
                    GS.Player.AddEnergy((int)deltaEnergy);
                    deltaEnergy = 0;
                    LocalSaver.save();
                }
               
            }
            
        }
    }

    public void StartTimer() {
        // Started by name so that StopTimer can stop it with StopCoroutine(string).
        StartCoroutine("cor_deltaTime");
    }

    public void StopTimer() {
        Debug.Log("Tree Timer stopped");
        StopCoroutine("cor_deltaTime");
    }
   
    IEnumerator WaitAndStart() {
        yield return new WaitForSeconds(1f);

        StartTimer();
    }

    void GetDelta() {
        if(PlayerPrefs.HasKey("DELTA_ENRG")){
            deltaEnergy = PlayerPrefs.GetFloat("DELTA_ENRG");
        }else {
            PlayerPrefs.SetFloat("DELTA_ENRG",0f);
            deltaEnergy = 0f;
        }
    }

    void SaveDelta() {
        PlayerPrefs.SetFloat("DELTA_ENRG",deltaEnergy);
    }


    /// <summary>
    /// On resume the value saved at pause replaces whatever the coroutine held in memory.
    /// </summary>
    void OnApplicationPause(bool status)
    {
        if (status)
        {
           

            SaveDelta();
            Debug.Log("PAUSE DELTA SAVED");
        }
        if (!status)
        {
           
            GetDelta();
           
            Debug.Log("PAUSE OFF DELTA GOT");
        }
    }

    void OnApplicationQuit() {
        SaveDelta();
        Debug.Log("EXIT DELTA SAVED");
        
    }
    
}
