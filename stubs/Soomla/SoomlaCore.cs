// Stands in for the core of the in-app store and social SDK (namespace Soomla): the reward types the
// social calls take, its debug logger and the JSON object a user profile prints itself as.
namespace Soomla
{
	/// <summary>
	/// A reward the SDK would grant after a social action. Sign-in never succeeds here, so none is
	/// ever given.
	/// </summary>
	public abstract class Reward
	{
	}

	public class BadgeReward : Reward
	{
		public BadgeReward(string id, string name)
		{
		}
	}

	public static class SoomlaUtils
	{
		public static void LogDebug(string tag, string message)
		{
			UnityEngine.Debug.Log(tag + ": " + message);
		}
	}

	/// <summary>
	/// The SDK's JSON object, only as far as a profile prints it.
	/// </summary>
	public class JSONObject
	{
		private string mText;

		public JSONObject(string text)
		{
			mText = text;
		}

		public string print(bool pretty)
		{
			return mText;
		}
	}
}
