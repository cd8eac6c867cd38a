/*
 * Darkens night rooms with a material whose _U and _V set the spotlight centre and _S its size.
 * Start shows the overlay only in NightText mode and picks the large size when bonus B00003 is
 * active. Each frame, Update recomputes _S from the base size and the pinch zoom. Unless the game
 * is paused, it also eases the spot toward the first touch.
 */
using UnityEngine;

public class NightSpotlight : Singleton<NightSpotlight>
{
	Camera mMainCamera;

	/// <summary>
	/// Pause button.
	/// </summary>
	PauseButton mPauseButton;

    public GameObject cameraPinch;
	
	Vector2 mSpotOffset = new Vector2 ( 65, 65 );

    const float NORMAL_SIZE = 400;
    const float LARGE_SIZE = 1000;

    /// <summary>
    /// These movement limits are not read anywhere in this class.
    /// </summary>
    float mSpotXMIN = -435;
    float mSpotXMAX = 200;
    float mSpotYMIN = -150;
    float mSpotYMAX = 260;

    float mMinSpotMoveDistance = 150;
    Vector3 mCurrentVelocity = Vector3.zero;
	
	float delayX = 0.4f;
    float delayY = 1.3f;

    /// <summary>
    /// Zoom coefficient; Update derives it from BasicSize, so setting it elsewhere lasts only until
    /// the next frame.
    /// </summary>
    float Cofsize = 0.00883f;
    float BasicSize = 10f;

	void Start()
	{
        cameraPinch = GameObject.Find( "PinchController" );
        if (GS.currentEnterWindowInfo.RoomTimeMode == RoomModeState.NightText)
        {
            gameObject.active = true;
            if (PlayerBonusAPI.hasActiveBonus("B00003"))
            {
                NightSpotlight.GetSingleton(true).SetLargeSize(5);
            }
            else
            {
                NightSpotlight.GetSingleton(true).SetNormalSize();
            }
        }
        else
        {
            gameObject.active = false;
        }

		mMainCamera = U.MainCamera();
		
		if(mMainCamera==null)
		{
			Destroy(gameObject);
			return;	
		}

		mPauseButton = U.FindObjectOfType<PauseButton>();
	}
	void Update()
	{
        if (BasicSize == 10f)
        {
            Cofsize=0.00883f;
        }
        else
        {
            Cofsize = 0.0029f;
        }
        // Size shrinks with zoom; for example, BasicSize 10 with CofZoom 100 gives 10 − 0.883 =
        // 9.117.
        renderer.material.SetFloat ("_S", (BasicSize) - (Cofsize * cameraPinch.GetComponent<PinchController>().CofZoom));

		if( mPauseButton && mPauseButton.paused )
			return ;
		
		if (Input.touchCount > 0)
		{
			var touch = Input.GetTouch(0);

			if(touch.phase != TouchPhase.Canceled)
			{
				SetSpot(touch.position);
			}
		}

	}
    
    Vector2 TransformCoord(Vector2 pos)
	{
        // x becomes a fraction of the screen width, and y a fraction of the height plus 1, so y
        // falls between 1 and 2.
        float screenX = (float)pos.x / Screen.currentResolution.width;
        float screenY = ((float)pos.y / Screen.currentResolution.height) + 1;
        
        return new Vector2(screenX, screenY);
    }

    public void SetSpot(Vector2 pos)
    {
        Vector2 pos1 = TransformCoord(pos);

		// Within 0.1 of the target the spot snaps to it; otherwise it steps 2.711 × deltaTime
		// toward it. For example, from 0.4 toward 0.9 at a deltaTime of 0.02, it moves to 0.454.
		if ( delayX < (0.1f + pos1.x )  & delayX > (- 0.1f + pos1.x )) {
			
			delayX = pos1.x;
			
			} else {
			if (pos1.x > delayX) {

				delayX = delayX + 2.711f * Time.deltaTime;
				pos1.x = delayX;
				
			}
			if (pos1.x < delayX) {
				
				delayX = delayX - 2.711f * Time.deltaTime;
				pos1.x = delayX;
				
			}
		}
		if ( delayY < (0.1f + pos1.y )  & delayY > (- 0.1f + pos1.y )) {
			
			delayY = pos1.y;
			
			} else {
			if (pos1.y > delayY) {
				
				delayY = delayY + 2.711f * Time.deltaTime;
				pos1.y = delayY;
				
			}
			if (pos1.y < delayY) {
				
				delayY = delayY - 2.711f *  Time.deltaTime;
				pos1.y = delayY;
				
			}
		}


		float temp = pos1.y;

		
		
		renderer.material.SetFloat ("_U", pos1.x);
		// V adds a seventh of y again; for example, y 1.5 gives 1.7.
		renderer.material.SetFloat ("_V", pos1.y + temp / 7.5f);
    }

    public void SetLargeSize(float temp)
    {
        BasicSize = temp;
        // _S is set to 5 whatever the argument; Update then recomputes it from BasicSize.
        renderer.material.SetFloat("_S", 5);
    }

    public void SetNormalSize()
    {
        Cofsize = 0.00883f;
        BasicSize = 10f;
        renderer.material.SetFloat("_S", 10);
    }

    public void SetFlashSize()
    {
        Cofsize = 0.0029f;
        BasicSize = 5f;
        renderer.material.SetFloat("_S", 3);
    }
}
