/*
 * Debug overlay drawn with Unity's immediate-mode GUI. The top row enables object1 to object3 and
 * the row below disables them. The right-hand buttons call the social controller's login, logout
 * and post-message methods and CommerceController.updateStep.
 */
using UnityEngine;
using Object = UnityEngine.Object;


public class TestSceneSocial : MonoBehaviour {
	
	public GameObject object1;
	public GameObject object2;
	public GameObject object3;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	/// <summary>
	/// GUI.Button returns true only on the event in which the button is clicked, so each action
	/// runs once per click.
	/// </summary>
	void OnGUI()
    {
		if (GUI.Button(new Rect(200, 0, 100, 50), "EnableObject1"))
        {
			object1.SetActive(true);
		}
			
		if (GUI.Button(new Rect(300, 0, 100, 50), "EnableObject2"))
        {
			object2.SetActive(true);
		}
		
		if (GUI.Button(new Rect(400, 0, 100, 50), "EnableObject3"))
        {
			object3.SetActive(true);
		}
		
		if (GUI.Button(new Rect(550, 0, 150, 50), "FacebookLogin"))
        {
			SoomlaSocialController.getInstance().SoomlaLogin();			
		}
		
		if (GUI.Button(new Rect(700, 0, 150, 50), "AppLovin Show"))
        {
			SoomlaSocialController.getInstance().SoomlaLogout();
		}
		
		if (GUI.Button(new Rect(200, 50, 100, 50), "DisableObject1"))
        {
			object1.SetActive(false);
		}
		
		if (GUI.Button(new Rect(300, 50, 100, 50), "DisableObject2"))
        {
			object2.SetActive(false);
		}
		
		if (GUI.Button(new Rect(400, 50, 100, 50), "DisableObject3"))
        {
			object3.SetActive(false);
		}
		
		if (GUI.Button(new Rect(550, 50, 150, 50), "Post Message"))
        {
			// Posts a fixed test message through the social controller.
			SoomlaSocialController.getInstance().SoomlaPostMessage("Test Soomla Profile");
		}

        if (GUI.Button(new Rect(700, 50, 150, 50), "UpdateMainScene"))
        {
            CommerceController.getInstance().updateStep();
        }
    }
}
