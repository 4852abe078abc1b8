// Stand-in for the engine's downloads: WWW over http (loopback) and file URLs with progress and error,
// the versioned download cache (Caching, WWW.LoadFromCacheOrDownload) and AssetBundle, whose main asset
// is the downloaded file as a TextAsset; a bundle from a url whose earlier bundle is still loaded fails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		internal static readonly Dictionary<string, AssetBundle> Loaded = new Dictionary<string, AssetBundle>();
		readonly string url;
		readonly Task<byte[]> task;
		long received;
		long total = -1;
		AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => Fetch(url));
		}

		async Task<byte[]> Fetch(string url)
		{
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return File.ReadAllBytes(new Uri(url).LocalPath);
			using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
			{
				if (!response.IsSuccessStatusCode) throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
				total = response.Content.Headers.ContentLength ?? -1;
				MemoryStream data = new MemoryStream();
				using (Stream s = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
				{
					byte[] buffer = new byte[8192];
					int n;
					while ((n = await s.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
					{
						data.Write(buffer, 0, n);
						received += n;
					}
				}
				return data.ToArray();
			}
		}

		public bool isDone { get { return task.IsCompleted; } }

		public float progress { get { return isDone ? 1f : total > 0 ? (float)received / total : 0f; } }

		public string error
		{
			get { return isDone && task.IsFaulted ? task.Exception.GetBaseException().Message : null; }
		}

		public byte[] bytes { get { return isDone && !task.IsFaulted ? task.Result : null; } }

		public string text { get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); } }

		public AssetBundle assetBundle
		{
			get
			{
				AssetBundle other;
				if (bundle != null || bytes == null || (Loaded.TryGetValue(url, out other) && !other.destroyed)) return bundle;
				return Loaded[url] = bundle = new AssetBundle(new TextAsset(bytes));
			}
		}

		/// <summary>One download per url and version: a finished one is served again from the cache.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string key = url + "#" + version;
			WWW cached;
			if (Caching.Cache.TryGetValue(key, out cached) && (!cached.isDone || cached.error == null)) return cached;
			return Caching.Cache[key] = new WWW(url);
		}

		/// <summary>
		/// Does nothing, so the download keeps running; Unity's Dispose stops the download and
		/// frees its data.
		/// </summary>
		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		public AssetBundle(Object mainAsset) { this.mainAsset = mainAsset; }

		public Object mainAsset { get; private set; }

		public Object[] LoadAll() { return new[] { mainAsset }; }

		/// <summary>
		/// The argument is ignored and the bundle is only marked destroyed; in Unity passing true
		/// also destroys the objects loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public static class Caching
	{
		internal static readonly Dictionary<string, WWW> Cache = new Dictionary<string, WWW>();

		public static bool ready { get { return true; } }

		public static bool CleanCache()
		{
			Cache.Clear();
			return true;
		}
	}
}
