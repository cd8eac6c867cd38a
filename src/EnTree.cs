/*
 * Wraps one tree scene object and keeps its level and energy in PlayerPrefs, under a level key and
 * an energy key chosen from the object's name (Tree1 to Tree16). The constructor must resolve the
 * keys before it reads the level, and must read the level before it computes the energy cap, since
 * each step reads the field set by the one before. Getters reread PlayerPrefs every time, while
 * the energy setter clamps against the cached cap.
 */
using UnityEngine;

//gmObj - TreeObj
public class EnTree {

    /// <summary>
    /// Stays null when the object name is not one of the sixteen tree names.
    /// </summary>
    string enkey;
    GameObject treeObj;
    string key;
    float treeEnergy;
    int treeLevel;
    int maxEnergy;

    public EnTree(GameObject gmObj) {
        this.treeObj = gmObj;
        GetKey();
        GetEnKey();
        treeLevel = InitLevel();
        GetMaxEnergy();
        treeEnergy = InitEnergy();
    }

    public GameObject TreeObj {
        get {
            return treeObj;
        }
    }

    public string TreeObjname
    {
        get { return treeObj.name; }
    }

    /// <summary>
    /// Resolves the key again from the current object name on every read.
    /// </summary>
    public string Key {
        get {
            GetKey();
            return key;
        }
    }

    public float TreeEnergy {
        get
        {
            // Rereads the stored value, so writes made to PlayerPrefs elsewhere show up here.
            treeEnergy = InitEnergy();
            return treeEnergy;
        }
        // Clamps to the cap from the last GetMaxEnergy: at level 2 the cap is 10, so assigning 12
        // stores 10. At level 0 only the in-memory field is zeroed and nothing is written.
        set {
            // Uses the cached level, which the TreeLevel getter and setter refresh.
            if (treeLevel > 0)
            {
                if (value <= maxEnergy)
                {
                    SetEnergy(value);
                    treeEnergy = value;
                }
                else
                {
                    treeEnergy = maxEnergy;
                    SetEnergy(maxEnergy);
                }
            } else {
                treeEnergy = 0f;
            }


        }
    }

    public int TreeLevel
    {
        get
        {
            return treeLevel = InitLevel();
        }
        set {
            // Out-of-range levels are logged and not stored. A stored level does not change
            // maxEnergy until MaxEnergy is read.
            if (value >= 0 && value <= 3)
            {
              
               SetLevel(value);
            }
            else
            {

                Debug.LogError("The TreeLevel property cannot be less then zero and more then three");
            }
        }
    }


    public int MaxEnergy {
        get {
            // Recomputes the cap from the cached level before returning it.
            GetMaxEnergy();
            return maxEnergy;
        }
    }

    /// <summary>
    /// A name that matches none of these logs an error and leaves key unchanged.
    /// </summary>
    void GetKey() {

        if (treeObj.name == "Tree1")
        {
            key = "TREEKEY1";
        }
        else if (treeObj.name == "Tree2")
        {
                 key = "TREEKEY2";
        }
        else if (treeObj.name == "Tree3")
        {
                 key = "TREEKEY3";
        }
        else if (treeObj.name == "Tree4")
        {
                 key = "TREEKEY4";
        }
        else if (treeObj.name == "Tree5")
        {
                 key = "TREEKEY5";
        }
        else if (treeObj.name == "Tree6")
        {
                 key = "TREEKEY6";
        }
        else if (treeObj.name == "Tree7")
        {
                 key = "TREEKEY7";
        }
        else if (treeObj.name == "Tree8")
        {
                 key = "TREEKEY8";
        }
        else if (treeObj.name == "Tree9")
        {
                 key = "TREEKEY9";
        }
        else if (treeObj.name == "Tree10")
        {
                 key = "TREEKEY10";
        }
        else if (treeObj.name == "Tree11")
        {
                 key = "TREEKEY11";
        }
        else if (treeObj.name == "Tree12")
        {
                 key = "TREEKEY12";
        }
        else if (treeObj.name == "Tree13")
        {
                 key = "TREEKEY13";
        }
        else if (treeObj.name == "Tree14")
        {
                 key = "TREEKEY14";
        }
        else if (treeObj.name == "Tree15")
        {
                 key = "TREEKEY15";
        }
        else if (treeObj.name == "Tree16")
        {
                key = "TREEKEY16";
        }else {
            Debug.LogError("It can be only 16 trees");
        }
    }

    void GetEnKey() {

        if (treeObj.name == "Tree1")
        {
            enkey = "EN_TREEKEY1";
        }
        else if (treeObj.name == "Tree2")
        {
                 enkey = "EN_TREEKEY2";
        }
        else if (treeObj.name == "Tree3")
        {
                 enkey = "EN_TREEKEY3";
        }
        else if (treeObj.name == "Tree4")
        {
                 enkey = "EN_TREEKEY4";
        }
        else if (treeObj.name == "Tree5")
        {
                 enkey = "EN_TREEKEY5";
        }
        else if (treeObj.name == "Tree6")
        {
                 enkey = "EN_TREEKEY6";
        }
        else if (treeObj.name == "Tree7")
        {
                 enkey = "EN_TREEKEY7";
        }
        else if (treeObj.name == "Tree8")
        {
                 enkey = "EN_TREEKEY8";
        }
        else if (treeObj.name == "Tree9")
        {
              enkey = "EN_TREEKEY9";
        }
        else if (treeObj.name == "Tree10")
        {
                 enkey = "EN_TREEKEY10";
        }
        else if (treeObj.name == "Tree11")
        {
                 enkey = "EN_TREEKEY11";
        }
        else if (treeObj.name == "Tree12")
        {
                 enkey = "EN_TREEKEY12";
        }
        else if (treeObj.name == "Tree13")
        {
                 enkey = "EN_TREEKEY13";
        }
        else if (treeObj.name == "Tree14")
        {
                 enkey = "EN_TREEKEY14";
        }
        else if (treeObj.name == "Tree15")
        {
                 enkey = "EN_TREEKEY15";
        }
        else if (treeObj.name == "Tree16")
        {
                enkey = "EN_TREEKEY16";
        }
        else {
            Debug.LogError("It can be only 16 trees");
        }
    }

    /// <summary>
    /// Levels outside 0 to 3 fall through the switch and keep the previous cap.
    /// </summary>
    void GetMaxEnergy() {
        switch (treeLevel) {
            case 0:
                maxEnergy = 0;
                break;
            case 1:
                maxEnergy = 5;
                break;
            case 2:
                maxEnergy = 10;
                break;
            case 3:
                maxEnergy = 20;
                break;
        
        }
    }

    /// <summary>
    /// A missing entry is created as 0, so a new tree starts at level 0 with a cap of 0.
    /// </summary>
    int InitLevel() {
        if (PlayerPrefs.HasKey(key))
        {
            int k = PlayerPrefs.GetInt(key);
            return k;
        }
        else {
            PlayerPrefs.SetInt(key,0);
            return 0;
        }
    }

    /// <summary>
    /// A missing entry is created with 0 energy.
    /// </summary>
    float InitEnergy() {
        if (PlayerPrefs.HasKey(enkey))
        {
            float en = PlayerPrefs.GetFloat(enkey);
            return en;
        }
        else {

            PlayerPrefs.SetFloat(enkey, 0f);
            return 0f;
        }
    }

    void SetEnergy(float enrg)
    {
        PlayerPrefs.SetFloat(enkey,enrg);
        treeEnergy = enrg;
    }

    /// <summary>
    /// Reached only after TreeLevel's range check, so stored levels stay within 0 to 3.
    /// </summary>
    void SetLevel(int lvl) {
        PlayerPrefs.SetInt(key,lvl);
        treeLevel = lvl;
    }
}
