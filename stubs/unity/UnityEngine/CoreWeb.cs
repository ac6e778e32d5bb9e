// Stand-in for the Unity engine's PlayerPrefs (a JSON file), WWW and WWWForm (a real synchronous HTTP request): only what src/ and the stand-ins call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, string> s { get; set; } = new(); public Dictionary<string, int> i { get; set; } = new(); }
		static Store st;
		static string PathName => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string p && p != "" ? p : "playerprefs.json";
		static Store S
		{
			get
			{
				if (st == null)
				{
					try { st = File.Exists(PathName) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(PathName)) : null; } catch (Exception) { st = null; }
					st ??= new Store();
				}
				return st;
			}
		}
		internal static void Reload() { st = null; }
		public static void Save() => File.WriteAllText(PathName, JsonSerializer.Serialize(S));
		static void Drop(string key) { S.s.Remove(key); S.i.Remove(key); }
		/// <summary>
		/// Each Set writes the whole file at once here, while Unity writes only on Save or when the
		/// application quits.
		/// </summary>
		public static void SetString(string key, string value) { Drop(key); S.s[key] = value; Save(); }
		public static void SetInt(string key, int value) { Drop(key); S.i[key] = value; Save(); }
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => S.s.TryGetValue(key, out string v) ? v : defaultValue;
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => S.i.TryGetValue(key, out int v) ? v : defaultValue;
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] body = new byte[0];
		public string error { get; }
		public string text => Encoding.UTF8.GetString(body);

		public WWW(string url) : this(url, (WWWForm)null) { }
		/// <summary>
		/// The request runs to completion inside the constructor with a fixed ten-second timeout;
		/// Unity's WWW returns at once and finishes in the background.
		/// </summary>
		public WWW(string url, WWWForm form)
		{
			try
			{
				var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) req.Content = new FormUrlEncodedContent(form.fields);
				using HttpResponseMessage res = http.Send(req);
				using var ms = new MemoryStream();
				res.Content.ReadAsStream().CopyTo(ms);
				if (res.IsSuccessStatusCode) body = ms.ToArray();
				else error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e) { error = e is TaskCanceledException ? "Request timeout" : e.Message; }
		}
		public void Dispose() { }
	}
}
