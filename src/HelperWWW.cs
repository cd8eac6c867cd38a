// The project's HelperWWW, which no file held: the addresses of the banner server
// (the host AppLovinController names for its banner list) and the Unix time the server keeps.
using System;

public class HelperWWW
{
	private const string BANNER_SERVER_PATH = "http://banners.example/news/";

	/// <summary>
	/// The banner list read by Downloader.
	/// </summary>
	public static string CreateStatUrl()
	{
		return BANNER_SERVER_PATH + "checkBanner.php";
	}

	/// <summary>
	/// The ad network weights read by ServerCommerce.
	/// </summary>
	public static string CreateCommerceUrl()
	{
		return BANNER_SERVER_PATH + "commerce.php";
	}

	/// <summary>
	/// Counts a tap on the banner; the server answers "ok".
	/// </summary>
	public static string CreateOutUrl(string bannerId)
	{
		return BANNER_SERVER_PATH + "banner_out.php?id=" + Uri.EscapeDataString(bannerId);
	}

	/// <summary>
	/// No request of the game reads its version from the server (nothing fires
	/// DbGameInfoReadedHandler), so it is unknown: 0, which never asks for an update.
	/// </summary>
	public static int getServerVersion()
	{
		return 0;
	}

	/// <summary>
	/// Now, in seconds since 1970-01-01 UTC.
	/// </summary>
	public static double ConvertToUnixTimestamp()
	{
		return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}
}
