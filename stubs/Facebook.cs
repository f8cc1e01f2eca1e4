// Stand-in for the Facebook sign-in service: signs in the local user named by the settings
// FB_USER_NAME and FB_USER_EMAIL (either unset = the login is cancelled); callbacks run at once.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }

	class Result : ILoginResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		static string Setting(string name) { return Environment.GetEnvironmentVariable(name); }

		public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// The permissions are ignored here; the Facebook SDK asks the user for them in its login
		/// dialog.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback) { LogIn(callback); }

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback) { LogIn(callback); }

		static void LogIn(Action<ILoginResult> callback)
		{
			IsLoggedIn = !string.IsNullOrEmpty(Setting("FB_USER_NAME")) && !string.IsNullOrEmpty(Setting("FB_USER_EMAIL"));
			callback(new Result());
		}

		public static void LogOut() { IsLoggedIn = false; }

		public static void API(string query, HttpMethod method, Action<IResult> callback, IDictionary<string, string> formData)
		{
			var result = new Result();
			// Only /me queries are answered, always with name and email; the SDK sends every query
			// to the Graph API.
			if (!IsLoggedIn)
				result.Error = "Not logged in";
			else if (query.StartsWith("/me"))
				result.RawResult = JsonSerializer.Serialize(new Dictionary<string, string> { { "name", Setting("FB_USER_NAME") }, { "email", Setting("FB_USER_EMAIL") } });
			else
				result.Error = "Unknown query " + query;
			callback(result);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource = "", Action<IResult> callback = null)
		{
			var result = new Result { Error = IsLoggedIn ? null : "Not logged in" };
			Debug.Log(IsLoggedIn ? "Facebook post by " + Setting("FB_USER_NAME") + ": " + linkName + " " + linkDescription + " " + link + " " + picture : "Facebook post refused: not logged in");
			if (callback != null) callback(result);
		}
	}
}
