// Stand-in for the Unity engine: WWW and WWWForm as real HTTP. Every request goes to the game's server
// stand-in at GAME_SERVER_URL (default http://127.0.0.1:8765/): the URL's path and query are kept, its host
// is not, so no run ever calls the hosts or addresses that the game's code names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Texture2D m_Texture;

		public string url { get; }

		/// <summary>Where the game's server stand-in listens.</summary>
		public static string ServerUrl
		{
			get
			{
				string setting = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
				return string.IsNullOrEmpty(setting) ? "http://127.0.0.1:8765/" : setting;
			}
		}

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			m_Task = Send(url, form);
		}
		public WWW(string url, byte[] postData) : this(url, (WWWForm)null) { }

		/// <summary>The address on this machine that a URL of the game's code is sent to.</summary>
		public static string Redirect(string url)
		{
			string rest = url;
			int scheme = rest.IndexOf("://", StringComparison.Ordinal);
			if (scheme >= 0) rest = rest.Substring(scheme + 3);
			int slash = rest.IndexOfAny(new[] { '/', '?' });
			rest = slash >= 0 ? rest.Substring(slash) : "/";
			return ServerUrl.TrimEnd('/') + (rest.StartsWith("/") ? rest : "/" + rest);
		}

		async Task Send(string target, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null
					? await s_Client.GetAsync(Redirect(target)).ConfigureAwait(false)
					: await s_Client.PostAsync(Redirect(target), new FormUrlEncodedContent(form.m_Fields)).ConfigureAwait(false);
				m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_Error = e.GetBaseException().Message;
			}
		}

		/// <summary>Done when the answer (or the error) is in; a test or a coroutine may wait on it.</summary>
		public bool isDone { get { return m_Task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { Wait(); return m_Error; } }
		public string text { get { Wait(); return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { Wait(); return m_Bytes; } }
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null) { m_Texture = new Texture2D(4, 4); m_Texture.LoadImage(bytes); }
				return m_Texture;
			}
		}
		public AssetBundle assetBundle { get { return new AssetBundle(); } }

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		void Wait() { m_Task.Wait(); }

		/// <summary>
		/// A coroutine that yields the request goes on in the first frame after its answer: the frame waits for
		/// it (the server is on this machine), so a run does not depend on how fast the frames go.
		/// </summary>
		internal bool WaitUntilDone() { Wait(); return true; }
		public void Dispose() { }
	}

	/// <summary>Asset bundles are built by the editor: none are here, so a bundle holds no assets.</summary>
	public sealed class AssetBundle : Object
	{
		public Object Load(string name) { return null; }
		public Object Load(string name, Type type) { return null; }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}
}
