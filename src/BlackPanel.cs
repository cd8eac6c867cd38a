/*
 * Places the left and right panels at mirrored x offsets picked by screen class, and keeps the
 * first instance alive across scene loads.
 */
using UnityEngine;

public class BlackPanel : MonoBehaviour {

	private static bool _started = false;
	public GameObject rightPanel;
	public GameObject leftPanel;
	void Awake() {
		if(!DeviceManager.isScreenHD())
		{
			rightPanel.transform.localPosition = new Vector3(1403, 0, 0);
			leftPanel.transform.localPosition = new Vector3(-1403, 0, 0);
		}
		else
		{
			rightPanel.transform.localPosition = new Vector3(1850, 0, 0);
			leftPanel.transform.localPosition = new Vector3(-1850, 0, 0);
		}

		// The flag is static, so later instances are not kept across loads.
		if (!_started) {
			_started = true;
			DontDestroyOnLoad(gameObject);
		}
	}
}
