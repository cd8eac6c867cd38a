// The project's ConsoleGui, which no file held: the debug console on the "Console"
// object, off until SetNameWindow turns it on with the name "consolecode1".
using UnityEngine;

public class ConsoleGui : MonoBehaviour
{
	/// <summary>
	/// Brings up the debug panel (FCConsole).
	/// </summary>
	void OnEnable()
	{
		FCConsole.GetSingleton(true);
	}
}
