// Stands in for the social sign-in and sharing part of the SDK (namespace Soomla.Profile). Nobody
// signs in here: IsLoggedIn is always false, Login never finishes (OnLoginFinished is never raised),
// so no status is posted and no contacts are read.
using System;
using System.Collections.Generic;

namespace Soomla.Profile
{
	public enum Provider
	{
		FACEBOOK,
		TWITTER
	}

	/// <summary>
	/// A signed-in user. None is ever made here, since nobody signs in.
	/// </summary>
	public class UserProfile
	{
		public JSONObject toJSONObject()
		{
			return new JSONObject("{}");
		}
	}

	/// <summary>
	/// The SDK's events, as plain static delegates (the SDK declares them so too) so that callers
	/// can add handlers with +=.
	/// </summary>
	public static class ProfileEvents
	{
		public static Action OnSoomlaProfileInitialized = delegate { };
		public static Action OnUserRatingEvent = delegate { };
		public static Action<UserProfile, string> OnLoginFinished = delegate { };
		public static Action<Provider, List<UserProfile>, string> OnGetContactsFinished = delegate { };
	}

	public static class SoomlaProfile
	{
		private static bool mInitialized = false;

		/// <summary>
		/// Only marks the SDK as started and raises OnSoomlaProfileInitialized once.
		/// </summary>
		public static void Initialize()
		{
			if (!mInitialized)
			{
				mInitialized = true;
				ProfileEvents.OnSoomlaProfileInitialized();
			}
		}

		public static bool IsLoggedIn(Provider provider)
		{
			return false;
		}

		/// <summary>
		/// Sign-in does not succeed: OnLoginFinished is not raised and no reward is given.
		/// </summary>
		public static void Login(Provider provider, object payload, Reward reward)
		{
			UnityEngine.Debug.Log("SOOMLA/PROFILE login with " + provider + " is not available");
		}

		public static void Logout(Provider provider)
		{
		}

		/// <summary>
		/// Not signed in, so nothing is posted and no reward is given.
		/// </summary>
		public static void UpdateStatus(Provider provider, string status, object payload, Reward reward)
		{
		}

		/// <summary>
		/// Not signed in, so OnGetContactsFinished is not raised.
		/// </summary>
		public static void GetContacts(Provider provider, string payload)
		{
		}
	}
}
