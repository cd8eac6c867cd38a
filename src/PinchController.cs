/*
 * Lets the player zoom an orthographic camera tagged PinchCamera with a two-finger pinch, and pan
 * it with one finger once zoomed. The view stays inside bounds that tighten as it zooms in. Update
 * drives everything while pinchEnabled is set: with no animation running it applies PinchZoom,
 * which falls back to MoveCamera for other touch counts, and then OffsetPinchCamera clamps the
 * position. ZoomAnimation switches between a timed zoom in to the closest size and a timed zoom
 * back to the start size and position. The pinched and moving flags carry state between these
 * paths.
 */
using UnityEngine;

public class PinchController : MonoBehaviour
{
	/// <summary>
	/// Smallest orthographic size, the closest zoom that pinching or AnimateZoom reaches.
	/// </summary>
	private const float END_PINCH_CAMERA_ORTHO_SIZE = 200f;

	private readonly Vector3 DEFAULT_PINCH_CAMERA_POSITION = new Vector3(0f, 0f, -500f);

	private Vector3 defaultCameraPosition = new Vector3(0f, 0f, -500f);

	/// <summary>
	/// Orthographic size when fully zoomed out, 383 or 766 on HD screens; pinching never goes above
	/// it.
	/// </summary>
	private float START_PINCH_CAMERA_ORTHO_SIZE
	{
		get
		{
			if (!DeviceManager.isScreenHD())
			{
				return 383f;
			}
			return 766f;
		}
	}

	private bool pinchEnabled;

	private Camera pinchCamera;

	/// <summary>
	/// True while the camera is zoomed in below the start size; it allows one-finger panning and
	/// makes ZoomAnimation zoom back out.
	/// </summary>
	private bool pinched;

	/// <summary>
	/// Set on the first frame of a one-finger touch, so panning uses the deltas of later frames.
	/// </summary>
	private bool moving;

	/// <summary>
	/// Scale from the touch delta in screen pixels to camera movement in world units.
	/// </summary>
	private float koef_of_moving_camera = 1f;

	/// <summary>
	/// World-space corners of the fully zoomed-out view, taken in Awake. OffsetPinchCamera rewrites
	/// their bottom and right parts as bounds each frame, while the left and top parts stay fixed.
	/// </summary>
	private Vector3 leftDownStartPoint;

	private Vector3 rightUpStartPoint;

	/// <summary>
	/// Right-edge x at startup, the base from which the right bound is pulled in as the camera
	/// zooms.
	/// </summary>
	private float Temp;

	/// <summary>
	/// How far the right bound moves left per unit of zoom, chosen per screen resolution.
	/// </summary>
	private float LeftCof;

	private void Awake()
	{
		// Without a tagged camera at this point, the bounds, Temp and LeftCof all stay zero.
		if (PinchCamera)
		{
			this.leftDownStartPoint = this.PinchCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
			this.rightUpStartPoint = this.PinchCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
			this.Temp = this.rightUpStartPoint.x;
			if (!DeviceManager.isScreenHD())
			{
				this.LeftCof = 0.7f;
			}
			else
			{
				this.LeftCof = 0.54f;
			}
		}
	}

	public Camera PinchCamera
	{
		// Looks up the camera by tag on each access until one is found, then reuses it.
		get
		{
			if (!this.pinchCamera)
			{
				GameObject gameObject = GameObject.FindGameObjectWithTag("PinchCamera");
				if (gameObject)
				{
					this.pinchCamera = gameObject.GetComponent<Camera>();
				}
			}
			return this.pinchCamera;
		}
	}

	public float CofZoom;

	private bool mAnimationZoomBackEnabled;

	private float mAnimationZoomBackTimer;

	private float mStartPinchCameraSize = 766f;

	private Vector3 mStartPinchCameraPosition = Vector3.zero;

	public void EnablePinch()
	{
		this.pinchEnabled = true;
	}

	/// <summary>
	/// Returns the camera to its default position and full zoom-out, so a later EnablePinch starts
	/// from the zoomed-out view.
	/// </summary>
	public void DisablePinch()
	{
		this.pinchEnabled = false;
		if (PinchCamera)
		{
			this.PinchCamera.transform.position = this.defaultCameraPosition;
			this.PinchCamera.orthographicSize = this.START_PINCH_CAMERA_ORTHO_SIZE;
		}
	}

	public void ResetPinchCamera()
	{
		if (PinchCamera)
		{
			PinchCamera.orthographicSize = this.START_PINCH_CAMERA_ORTHO_SIZE;
			PinchCamera.transform.position = this.defaultCameraPosition;
		}
	}

	private bool animationZoomEnabled;

	private float animationZoomTimer;

	private float animationZoomTime = 0.3f;

	private float startOrthographicSize;

	private void Update()
	{
		if (this.pinchEnabled)
		{
			// Manual input and clamping are skipped while either animation runs, so touches can't
			// fight the animation.
			if (!this.animationZoomEnabled && !this.mAnimationZoomBackEnabled)
			{
				this.PinchZoom();
				this.OffsetPinchCamera();
			}
			// Lerps from the size captured by AnimateZoom to 200 over animationZoomTime (0.3 s).
			// The final frame pins the size and marks the view as pinched and already panning.
			if (this.animationZoomEnabled)
			{
				this.animationZoomTimer += Time.deltaTime;
				float zoomProgress = this.animationZoomTimer / this.animationZoomTime;
				float orthographicSize = Mathf.Lerp(this.startOrthographicSize, END_PINCH_CAMERA_ORTHO_SIZE, zoomProgress);
				if (this.PinchCamera)
				{
					this.PinchCamera.orthographicSize = orthographicSize;
				}
				if (zoomProgress >= 1f)
				{
					this.PinchCamera.orthographicSize = END_PINCH_CAMERA_ORTHO_SIZE;
					this.animationZoomEnabled = false;
					this.moving = true;
					this.pinched = true;
				}
			}
			// Moves the camera from the position captured by AnimateZoomBack to the default
			// position over 0.3 s, then pins the start size and position and clears both flags.
			if (this.mAnimationZoomBackEnabled)
			{
				this.mAnimationZoomBackTimer += Time.deltaTime;
				float zoomBackProgress = this.mAnimationZoomBackTimer / this.animationZoomTime;
				this.mStartPinchCameraSize = this.START_PINCH_CAMERA_ORTHO_SIZE;
				float zoomBackSize = Mathf.Lerp(this.mStartPinchCameraSize, this.START_PINCH_CAMERA_ORTHO_SIZE, zoomBackProgress);
				Vector3 position = Vector3.Lerp(this.mStartPinchCameraPosition, this.DEFAULT_PINCH_CAMERA_POSITION, zoomBackProgress);
				if (this.PinchCamera)
				{
					this.PinchCamera.orthographicSize = zoomBackSize;
					this.PinchCamera.transform.position = position;
				}
				if (zoomBackProgress >= 1f)
				{
					this.PinchCamera.orthographicSize = this.START_PINCH_CAMERA_ORTHO_SIZE;
					this.PinchCamera.transform.position = this.DEFAULT_PINCH_CAMERA_POSITION;
					this.mAnimationZoomBackEnabled = false;
					this.moving = false;
					this.pinched = false;
				}
			}
		}
	}

	/// <summary>
	/// CofZoom is how far the camera is zoomed in from the start size. On an HD screen at size 200
	/// it is 566, so the bottom bound is -766 + 566 × 0.395 ≈ -542.4 and the right bound is Temp -
	/// 566 × 0.54 ≈ Temp - 305.6. Each edge check uses the corners read before any shift this
	/// frame.
	/// </summary>
	private void OffsetPinchCamera()
	{
		if (this.PinchCamera)
		{
			Vector3 bottomLeft = this.PinchCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
			Vector3 topRight = this.PinchCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
			this.CofZoom = this.START_PINCH_CAMERA_ORTHO_SIZE - this.PinchCamera.orthographicSize;
			this.leftDownStartPoint.y = -this.START_PINCH_CAMERA_ORTHO_SIZE + this.CofZoom * 0.395f;
			this.rightUpStartPoint.x = this.Temp - this.CofZoom * this.LeftCof;
			if (bottomLeft.x < this.leftDownStartPoint.x)
			{
				this.PinchCamera.transform.position += new Vector3(Mathf.Abs(bottomLeft.x - this.leftDownStartPoint.x), 0f, 0f);
			}
			if (topRight.x > this.rightUpStartPoint.x)
			{
				this.PinchCamera.transform.position -= new Vector3(Mathf.Abs(topRight.x - this.rightUpStartPoint.x), 0f, 0f);
			}
			if (bottomLeft.y < this.leftDownStartPoint.y)
			{
				this.PinchCamera.transform.position += new Vector3(0f, Mathf.Abs(bottomLeft.y - this.leftDownStartPoint.y), 0f);
			}
			if (topRight.y > this.rightUpStartPoint.y)
			{
				this.PinchCamera.transform.position -= new Vector3(0f, Mathf.Abs(this.rightUpStartPoint.y - topRight.y), 0f);
			}
		}
	}

	/// <summary>
	/// Subtracts this frame's change in finger spread from the orthographic size. If the touches
	/// move from 300 to 320 pixels apart, the size drops by 20 and the view zooms in. The result is
	/// clamped to 200..start size, and reaching the start size clears pinched.
	/// </summary>
	private void PinchZoom()
	{
		if (this.PinchCamera)
		{
			if (Input.touchCount == 2)
			{
				Touch touch = Input.GetTouch(0);
				Touch touch2 = Input.GetTouch(1);
				Vector2 span = touch.position - touch2.position;
				// Rebuilds last frame's spread by subtracting each touch's deltaPosition.
				Vector2 previousSpan = touch.position - touch.deltaPosition - (touch2.position - touch2.deltaPosition);
				float spanChange = span.magnitude - previousSpan.magnitude;
				this.PinchCamera.orthographicSize -= spanChange;
				if (this.PinchCamera.orthographicSize < END_PINCH_CAMERA_ORTHO_SIZE)
				{
					this.PinchCamera.orthographicSize = END_PINCH_CAMERA_ORTHO_SIZE;
				}
				this.pinched = true;
				if (this.PinchCamera.orthographicSize > this.START_PINCH_CAMERA_ORTHO_SIZE)
				{
					this.PinchCamera.orthographicSize = this.START_PINCH_CAMERA_ORTHO_SIZE;
					this.pinched = false;
				}
			}
			else
			{
				this.MoveCamera();
			}
		}
	}

	/// <summary>
	/// Ignored while either animation runs or when there is no camera; records the current size as
	/// the lerp start.
	/// </summary>
	public void AnimateZoom()
	{
		if (!this.animationZoomEnabled && this.PinchCamera && !this.mAnimationZoomBackEnabled)
		{
			this.animationZoomEnabled = true;
			this.animationZoomTimer = 0f;
			this.startOrthographicSize = this.PinchCamera.orthographicSize;
		}
	}

	/// <summary>
	/// Captures the size and position the zoom-back starts from; ignored while an animation runs or
	/// when there is no camera.
	/// </summary>
	public void AnimateZoomBack()
	{
		if (!this.animationZoomEnabled && this.PinchCamera && !this.mAnimationZoomBackEnabled && !U.IsFloatsEquals(this.PinchCamera.orthographicSize, this.START_PINCH_CAMERA_ORTHO_SIZE))
		{
			this.mAnimationZoomBackEnabled = true;
			this.mAnimationZoomBackTimer = 0f;
			this.mStartPinchCameraSize = this.PinchCamera.orthographicSize;
			this.mStartPinchCameraPosition = this.PinchCamera.transform.position;
		}
	}

	/// <summary>
	/// Picks the zoom direction from the pinched flag. In the NightText room mode it also resizes
	/// the night spotlight. When bonus B00003 is active or the projector effect is on, zooming out
	/// sets a large size of 5 and zooming in sets the flash size. Otherwise zooming out restores
	/// the normal size and zooming in sets a large size of 10.
	/// </summary>
	public void ZoomAnimation()
	{
		if (this.pinched)
		{
			this.AnimateZoomBack();
			if (GS.currentEnterWindowInfo.RoomTimeMode == RoomModeState.NightText)
			{
				if (PlayerBonusAPI.hasActiveBonus("B00003") || Singleton<SearchRoomTimer>.GetSingleton().mProjectorEffectEnabled)
				{
					Singleton<NightSpotlight>.GetSingleton().SetLargeSize(5f);
				}
				else
				{
					Singleton<NightSpotlight>.GetSingleton().SetNormalSize();
				}
			}
		}
		else
		{
			this.AnimateZoom();
			if (GS.currentEnterWindowInfo.RoomTimeMode == RoomModeState.NightText)
			{
				if (PlayerBonusAPI.hasActiveBonus("B00003") || Singleton<SearchRoomTimer>.GetSingleton().mProjectorEffectEnabled)
				{
					Singleton<NightSpotlight>.GetSingleton().SetFlashSize();
				}
				else
				{
					Singleton<NightSpotlight>.GetSingleton().SetLargeSize(10f);
				}
			}
		}
	}

	/// <summary>
	/// Panning needs pinched and exactly one touch. The first frame only sets moving. Later frames
	/// move the camera against the finger's delta, so the scene follows the finger, and an ended or
	/// cancelled touch clears moving.
	/// </summary>
	protected void MoveCamera()
	{
		if (this.pinched && Input.touchCount == 1)
		{
			if (!this.moving)
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
				{
					this.moving = true;
				}
			}
			else
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
				{
					this.PinchCamera.gameObject.transform.position += new Vector3(-touch.deltaPosition.x, -touch.deltaPosition.y, 0f) * this.koef_of_moving_camera;
				}
				else
				{
					this.moving = false;
				}
			}
		}
	}

	/// <summary>
	/// Marks the view as zoomed in without changing the camera; this allows panning and makes the
	/// next ZoomAnimation zoom back.
	/// </summary>
	public void SetPinched()
	{
		this.pinched = true;
	}

	private static PinchController _inst = null;

	/// <summary>
	/// Repeats the lookup whenever the cached instance is null or destroyed.
	/// </summary>
	public static PinchController Instance
	{
		get
		{
			if (!_inst)
			{
				_inst = GS.FindObj<PinchController>();
			}
			return _inst;
		}
	}
}
