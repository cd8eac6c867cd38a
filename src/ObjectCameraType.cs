/// <summary>
/// The camera a tutorial arrow is drawn by (TutorialController.CreateArrow sets its layer).
/// </summary>
public enum ObjectCameraType
{
	Default,
	PinchCamera
}
