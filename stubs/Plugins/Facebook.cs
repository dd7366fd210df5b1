// Stand-in for the Facebook SDK, a sign-in stand-in with no network. FB.Init makes the
// "UnityFacebookSDKPlugin" object, kept across scene loads, and calls back; FB.Login succeeds only
// for the user that the setting FB_USER names (an environment variable: "id,first name,last
// name,gender"), else it fails; the setting FB_DECLINE_LOGINS is how many login dialogs that user
// turns down first (default 0). FB.API answers "/me?fields=..." with the asked-for fields of that
// user as JSON, and an error when nobody is logged in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Facebook
{
	public enum HttpMethod { GET }
}

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }

	internal FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	static string[] user;
	static GameObject plugin;
	static int declined;

	public static bool IsLoggedIn => user != null;
	public static string UserId => IsLoggedIn ? user[0] : "";

	public static void Init(Action onInitComplete, Action<bool> onHideUnity)
	{
		if (plugin == null)
		{
			plugin = new GameObject("UnityFacebookSDKPlugin");
			Object.DontDestroyOnLoad(plugin);
		}
		onInitComplete?.Invoke();
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		string[] named = Environment.GetEnvironmentVariable("FB_USER")?.Split(',');
		int.TryParse(Environment.GetEnvironmentVariable("FB_DECLINE_LOGINS"), out int declines);
		user = named?.Length == 4 && named[0] != "" && declined++ >= declines ? named : null;
		callback(IsLoggedIn ? new FBResult("{\"user_id\":\"" + user[0] + "\"}", null) : new FBResult("", "Login cancelled"));
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData = null)
	{
		if (!IsLoggedIn || !query.StartsWith("/me?fields="))
		{
			callback(new FBResult("", IsLoggedIn ? "Unknown path " + query : "No user is logged in"));
			return;
		}
		Dictionary<string, string> known = new Dictionary<string, string>
		{
			["id"] = user[0], ["first_name"] = user[1], ["last_name"] = user[2], ["gender"] = user[3], ["name"] = user[1] + " " + user[2],
		};
		// The fields are split at the commas outside parentheses, as in friends.limit(100).fields(a,b).
		List<string> fields = new List<string> { "" };
		int depth = 0;
		foreach (char c in query.Substring("/me?fields=".Length))
		{
			depth += c == '(' ? 1 : c == ')' ? -1 : 0;
			if (c == ',' && depth == 0)
				fields.Add("");
			else
				fields[fields.Count - 1] += c;
		}
		callback(new FBResult(JsonSerializer.Serialize(fields.Where(known.ContainsKey).ToDictionary(f => f, f => known[f])), null));
	}
}
