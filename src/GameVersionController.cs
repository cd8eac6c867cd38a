/*
 * Compares the game version parsed from local resources with the version reported by the server,
 * and shows an update alert when the local one is older. The two events come through handler
 * components in either order, and a flag for each source makes the check wait for both.
 */
using UnityEngine;

[AddComponentMenu("FC/Controllers/GameVersionController")]
[RequireComponent(typeof(DbGameInfoReadedHandler))]
[RequireComponent(typeof(ResourcesParsedHandler))]
public class GameVersionController : Singleton<GameVersionController>
{
    private static bool mStarted = false;

    private int mCurGameVersion;
    private int mServerVersion;

    private bool resourceFlag;
    private bool dbFlag;

    private void Awake()
    {
        if (mStarted == false)
        {
            mStarted = true;
            name = "GameVersionController";
            DontDestroyOnLoad(gameObject);

            GetComponent<DbGameInfoReadedHandler>().RegisterAction(new DbGameInfoReadedAction(OnDbGameInfoReaded));
            GetComponent<ResourcesParsedHandler>().RegisterAction(new ResourcesParsedAction(OnResourcesParsed));
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnResourcesParsed()
    {
        mCurGameVersion = GS.resourceParser.GetCurrentGameVersion();
        resourceFlag = true;
        verifyFlags();
    }

    private void OnDbGameInfoReaded()
    {
        mServerVersion = HelperWWW.getServerVersion();
        dbFlag = true;
        verifyFlags();
    }

    private void verifyFlags()
    {
        if (resourceFlag && dbFlag)
        {
            // Both flags reset, so a later pair of events triggers a fresh comparison; local 3
            // against server 4 shows the alert.
            resourceFlag = dbFlag = false;
            if (mCurGameVersion < mServerVersion)
            {
                FCBinding.ShowUpdateAlert();
            }
        }
    }

    public void OpenUpdateLink()
    {
        Application.OpenURL(GS.resourceParser.GetUpdateLink());
    }
}
