// Stand-in for the Facebook SDK (sign-in service): a local user signs in at once, scores posted to
// "/me/scores" are kept in memory and "<AppId>/scores" answers them in Facebook's JSON, and app
// requests (invites) are answered with a request id. Nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook {
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult {
	public readonly string Text;

	public FBResult(string text) {
		Text = text;
	}
}

public static class FbDebug {
	public static void Log(string message) {
		UnityEngine.Debug.Log(message);
	}
}

public static class FB {
	public const string AppId = "100000000000001";

	static readonly string userName = Environment.UserName;
	static readonly string userId = (100000000000000 + new Random().Next()).ToString();
	// Kept scores by user id, each as {user id, user name, score}.
	static readonly Dictionary<string, object[]> scores = new Dictionary<string, object[]>();
	static int lastRequestId;

	public static bool IsLoggedIn { get; private set; }

	/// <summary>Ready at once, so onInitComplete is called before Init returns. The game is never hidden.</summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) {
		onInitComplete();
	}

	/// <summary>The user turns the sign-in dialog down (a test sets it).</summary>
	public static bool userCancels;

	/// <summary>Signs the local user in and calls back with the session as JSON, or with no session when the user cancels.</summary>
	public static void Login(string scope, FacebookDelegate callback) {
		if (userCancels) {
			callback(new FBResult("{\"is_logged_in\":false,\"cancelled\":true}"));
			return;
		}
		IsLoggedIn = true;
		Dictionary<string, object> session = new Dictionary<string, object>();
		session["is_logged_in"] = true;
		session["user_id"] = userId;
		session["name"] = userName;
		session["access_token"] = Guid.NewGuid().ToString("N");
		session["granted_scopes"] = scope;
		callback(new FBResult(Json.Serialize(session)));
	}

	/// <summary>
	/// POST "/me/scores" keeps the form's "score" for the signed-in user; GET "AppId/scores" answers
	/// {"data":[{"user":{"name":..,"id":..},"score":N},...]}, highest first. Anything else answers an
	/// error.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, UnityEngine.WWWForm form = null) {
		string path = query.Trim('/');
		if (!IsLoggedIn) {
			callback(new FBResult(Error("No user is signed in.")));
		}
		else if (method == HttpMethod.POST && path == "me/scores" && form != null && FormValue(form, "score") != null) {
			scores[userId] = new object[] { userId, userName, int.Parse(FormValue(form, "score"), CultureInfo.InvariantCulture) };
			callback(new FBResult("{\"success\":true}"));
		}
		else if (method == HttpMethod.GET && path == AppId + "/scores") {
			List<object[]> kept = new List<object[]>(scores.Values);
			kept.Sort(delegate(object[] a, object[] b) { return ((int)b[2]).CompareTo((int)a[2]); });
			List<object> data = new List<object>();
			foreach (object[] score in kept) {
				Dictionary<string, object> user = new Dictionary<string, object>();
				user["name"] = score[1];
				user["id"] = score[0];
				Dictionary<string, object> entry = new Dictionary<string, object>();
				entry["user"] = user;
				entry["score"] = score[2];
				data.Add(entry);
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["data"] = data;
			callback(new FBResult(Json.Serialize(answer)));
		}
		else {
			callback(new FBResult(Error("Unsupported request: " + method + " " + query)));
		}
	}

	/// <summary>
	/// Sends an invite to the ids in "to" (none when null), leaving out excludeIds, and calls back
	/// with {"request":id,"to":[...]}.
	/// </summary>
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
		int? maxRecipients, string data, string title, FacebookDelegate callback) {
		if (!IsLoggedIn) {
			callback(new FBResult(Error("No user is signed in.")));
			return;
		}
		List<object> recipients = new List<object>();
		if (to != null) {
			foreach (string id in to) {
				bool excluded = excludeIds != null && Array.IndexOf(excludeIds, id) >= 0;
				if (!excluded && (maxRecipients == null || recipients.Count < maxRecipients)) {
					recipients.Add(id);
				}
			}
		}
		lastRequestId++;
		Dictionary<string, object> answer = new Dictionary<string, object>();
		answer["request"] = lastRequestId.ToString();
		answer["to"] = recipients;
		callback(new FBResult(Json.Serialize(answer)));
	}

	static string FormValue(UnityEngine.WWWForm form, string name) {
		foreach (KeyValuePair<string, string> field in form.fields) {
			if (field.Key == name) {
				return field.Value;
			}
		}
		return null;
	}

	static string Error(string message) {
		Dictionary<string, object> error = new Dictionary<string, object>();
		error["message"] = message;
		Dictionary<string, object> answer = new Dictionary<string, object>();
		answer["error"] = error;
		return Json.Serialize(answer);
	}
}
