/*
 * Keeps one persistent object for delayed pop-ups: each show method starts a coroutine that waits
 * delay seconds, instantiates a PrefabsHolder prefab at position with no rotation, and initializes
 * it.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("FC/Controllers/Coroutine Controller")]
public class CoroutineController : Singleton<CoroutineController> {
    /// <summary>
    /// Static, so all instances share it: the first to run Start survives scene loads, and any
    /// later copy destroys its own GameObject. Nothing resets it.
    /// </summary>
    private static bool started = false;
	
	private void Start() {
        if(!started) {
            started = true;
            DontDestroyOnLoad (gameObject);
        }
        else {
            Destroy(gameObject);
        }
	}

    /// <summary>
    /// Delayed pop-ups rely on this object staying alive, because Unity stops a coroutine when its
    /// GameObject is destroyed.
    /// </summary>
    private IEnumerator showMsgBoxCor( Vector3 position, string text, System.Action action, float delay ) {
        yield return new WaitForSeconds( delay );
        GameObject prefab = PrefabsHolder.getMsgBoxPrefab();
        GameObject instance = ( GameObject )Instantiate( prefab, position, Quaternion.identity );
        instance.GetComponent<MsgBox>().Setup(text, action);
    }
    public void showMsgBox( Vector3 position, string text, System.Action action, float delay ) {
        StartCoroutine( showMsgBoxCor( position, text, action, delay ) );
    }

    private IEnumerator showOpenPortalCongrDialogCor(Vector3 position, float delay) {
        yield return new WaitForSeconds( delay );
        GameObject prefab = PrefabsHolder.getOpenPortalCongratulationsPrefab();
        GameObject instance = ( GameObject )Instantiate( prefab, position, Quaternion.identity );
        instance.GetComponent<OpenPortalCongratulationsDialog>().show();
	}
	public void showOpenPortalCongrDialog(Vector3 position, float delay) {
        StartCoroutine( showOpenPortalCongrDialogCor( position, delay ) );
	}
	
	
	private IEnumerator showOpenCriptCongrDialogCor(Vector3 position, float delay) {
        yield return new WaitForSeconds( delay );
        GameObject prefab = PrefabsHolder.getOpenCriptCongratulationsPrefab();
        GameObject instance = ( GameObject )Instantiate( prefab, position, Quaternion.identity );
        // The crypt prefab is initialized through the same OpenPortalCongratulationsDialog
        // component as the portal one.
        instance.GetComponent<OpenPortalCongratulationsDialog>().show();
	}
	public void showOpenCriptCongrDialog(Vector3 position, float delay) {
        StartCoroutine( showOpenCriptCongrDialogCor( position, delay ) );
	}
}
