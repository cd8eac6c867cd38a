/*
 * Each time this object is enabled, the reconnect button is set to restart the game through GS and
 * then destroy this object.
 */
using UnityEngine;

public class ReconnectToServer: MonoBehaviour
{
    public UIButton reconnectButton;

    void OnEnable ()
	{
        reconnectButton.SetValueChangedDelegate((IUIObject btn) =>
                                                {
                                                    Singleton<GS>.GetSingleton(false).Restart();
                                                    Destroy(gameObject);
                                                });
	}

}
