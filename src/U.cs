/*
 * Static helpers for the search scene. They include a window stack that SearchRoomTimer reads to
 * freeze while windows are open, cameras and Resources prefabs that are looked up lazily and
 * cached, and raycast hit names. There are also conversions between main and pinch camera space,
 * plus time formatting and tolerance comparisons.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class U
{
    /// <summary>
    /// Inclusive tolerance for IsFloatsEquals and IsVectorsEquals. Example: 1.0 and 1.005 compare
    /// equal.
    /// </summary>
    private const float EPS = 0.01f;



    static Camera mPinchCamera;
	static Camera mMainCamera;
	static System.Random mRandom = new System.Random();

    /// <summary>
    /// Only the count is read. AddToStack and RemoveFromStack should be paired, and popping an
    /// empty stack does nothing.
    /// </summary>
    static Stack<GameObject> mWindowStack = new Stack<GameObject>();

    static GameObject mStrikeLineRendererPrefab = null;
    static GameObject mCircleParticlesPrefab = null;
    static GameObject mSearchSpriteTextPrefab = null;

    public static void AddToStack(GameObject go)
    {
        mWindowStack.Push(go);
    }

    public static void RemoveFromStack()
    {
        if(mWindowStack.Count > 0)
        {
            mWindowStack.Pop();
        }
    }

    public static bool WindowStackIsEmpty 
    {
        get
        {
            return mWindowStack.Count == 0;
        }
    }

	public static Camera PinchCamera()
	{
		// Searched by the GameObject name "PinchCamera". If it is not found the method returns
		// null and searches again on the next call.
		if (!mPinchCamera)
		{
            GameObject mPinchCameraObj = GameObject.Find("PinchCamera");
            if( mPinchCameraObj)
            {
                mPinchCamera = mPinchCameraObj.GetComponent<Camera>();
            }
		}
		return mPinchCamera;
	}
	
	public static Camera MainCamera()
	{
		if (!mMainCamera)
		{
			mMainCamera = Camera.main;
		}
		return mMainCamera;
	}
	
	static string CameraHitName(Camera camera, Vector2 position)
	{
		// Only colliders hit by the 3D physics raycast count. An empty string means nothing was
		// hit.
		Ray ray = camera.ScreenPointToRay(position);
		
		RaycastHit rhInfo;
		
		if ( Physics.Raycast ( ray, out rhInfo ) )
		{
			return rhInfo.transform.name;
		}
		
		return string.Empty;
	}

	public static string PinchCameraHitName(Vector2 position)
	{
		return CameraHitName(PinchCamera(), position);
	}

    /// <summary>
    /// Returns true whenever a load was attempted, even if Resources.Load found nothing and the
    /// prefab stays null. Returns false when a prefab is already cached.
    /// </summary>
    public static bool LoadPrefabIfNeeded(ref GameObject prefab, string resourcePath)
    {
        if(!prefab)
        {
            prefab = Resources.Load(resourcePath, typeof(GameObject)) as GameObject;
            return true;
        }
        return false;
    }

    public static GameObject GetLineStrikeRendererPrefab()
    {
        LoadPrefabIfNeeded(ref mStrikeLineRendererPrefab, "Effects/StrikeLineRenderer");
        return mStrikeLineRendererPrefab;
    }

    public static GameObject GetCircleParticlesPrefab()
    {
        LoadPrefabIfNeeded(ref mCircleParticlesPrefab, "Effects/CircleParticles1");
        return mCircleParticlesPrefab;
    }

    public static GameObject GetSearchSpriteTextPrefab()
    {
        LoadPrefabIfNeeded(ref mSearchSpriteTextPrefab, "SearchSpriteText");
        return mSearchSpriteTextPrefab;
    }

    public static T FindObjectOfType<T>()
    {
        return (T)(object)GameObject.FindObjectOfType(typeof(T));
    }

    public static T[] FindObjectsOfType<T>()
    {
        return (T[])(object)GameObject.FindObjectsOfType(typeof(T));
    }

    public static System.Random Rand 
    {
        get { return mRandom; }
    }

    /// <summary>
    /// Example: a Next() value of 42 is even and gives 1, while 43 gives -1.
    /// </summary>
    public static int GetRandomUnit() // -1 or 1
    {
        if (Rand.Next() % 2 == 0) return 1;
        return -1;
    }

    /// <summary>
    /// The world point goes to screen space through the main camera, then back through the pinch
    /// camera, with z dropped. A missing camera logs an error and returns Vector3.zero, which a
    /// caller cannot tell apart from a real origin result.
    /// </summary>
    public static Vector3 MC2PC(Vector3 mcPoint)
    {
        if(MainCamera() && PinchCamera())
        {
            Vector3 mScreenPoint = MainCamera().WorldToScreenPoint(mcPoint);
            Vector3 mPinchPoint = PinchCamera().ScreenToWorldPoint(mScreenPoint);
            return new Vector3(mPinchPoint.x, mPinchPoint.y, 0.0f);
        }
        else
        {
            Debug.LogError("Not exist one from camers");
        }
        
        return Vector3.zero;
    }

    public static Vector3 PC2MC(Vector3 pcPoint)
    {
        if(MainCamera() && PinchCamera())
        {
            Vector3 mScreenPoint = PinchCamera().WorldToScreenPoint(pcPoint);
            Vector3 mMainPoint = MainCamera().ScreenToWorldPoint(mScreenPoint);
            return new Vector3(mMainPoint.x, mMainPoint.y, 0.0f);
        }
        else
        {
            Debug.LogError("Not exist one from camers");
        }
        
        return Vector3.zero;
    }

    public static string MainCameraHitName(Vector2 position)
	{
        return CameraHitName(MainCamera(), position);
	}

    /// <summary>
    /// Example: 3725 gives hours 1, remainder 125, minutes 2 and seconds 5, so [1,2,5]. Integer
    /// division truncates toward zero, so -5 gives [0,0,-5].
    /// </summary>
    public static int[] SEC2HMS(int pSecs)
	{
		int hours = (int)(pSecs/3600);
		int remainder = (int)(pSecs%3600);
		int minutes = (int)(remainder/60);
		int seconds = (int)(remainder%60);
		
        int[] mRetVal =  new int[3] { hours, minutes, seconds };
		
        return mRetVal;
	}

    /// <summary>
    /// Pads only one-character strings. Example: 5 gives "05", 12 stays "12" and 123 stays "123".
    /// -5 is already two characters and stays "-5".
    /// </summary>
    public static string FormatIntegerIntoTwoDigit(int val)
	{
		if(val.ToString().Length == 1)
		{
			return "0" + val.ToString();
		}
		return val.ToString();
	}

    public static int GetNumberSearchObjectsForRoomLevel(RoomLevel pRoomLevel)
    {
        switch (pRoomLevel)
        {
            case RoomLevel.Beginner:
                return 4;
            case RoomLevel.Advanced:
                return 6;
            case RoomLevel.Detective:
                return 8;
            case RoomLevel.Explorer:
                return 10;
            case RoomLevel.Hunter:
                return 12;
            // Any other level falls back to 4, the same as Beginner.
            default:
                return 4;
        }
    }

    public static bool IsFloatsEquals(float fNumber1, float fNUmber2)
    {
        return Mathf.Abs(fNumber1 - fNUmber2) <= EPS;
    }

    public static bool IsVectorsEquals(Vector3 pVec1, Vector3 pVec2)
    {
        return Mathf.Abs(pVec1.x - pVec2.x) <= EPS && Mathf.Abs(pVec1.y - pVec2.y) <= EPS && Mathf.Abs(pVec1.z - pVec2.z) <= EPS;
    }

    /// <summary>
    /// True when no element equals str, and also true for an empty array. The loop stops at the
    /// first match.
    /// </summary>
    public static bool stringNotEqualAll(string str, string[] arr)
    {
        bool ret = true;
        foreach (string s in arr)
        {
            if (s == str) { ret = false; break; }
        }
        return ret;
    }
}
