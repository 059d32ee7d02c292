// Stand-in for the Unity engine's web requests (UnityEngine: WWW, WWWForm): real HTTP through
// .NET's HttpClient, and file:// URLs read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
	}

	/// <summary>
	/// Unlike Unity's WWW, which implements IDisposable, this class has no Dispose, so a using
	/// block around it does not compile.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> request;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			request = Fetch(url, form);
		}

		static async Task<byte[]> Fetch(string url, WWWForm form)
		{
			Uri uri = new Uri(url);
			if (uri.IsFile) {
				return await File.ReadAllBytesAsync(uri.LocalPath);
			}
			HttpResponseMessage response = form == null ? await client.GetAsync(uri)
				: await client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsByteArrayAsync();
		}

		public string url { get; private set; }
		public bool isDone { get { return request.IsCompleted; } }
		public byte[] bytes { get { return isDone && request.IsCompletedSuccessfully ? request.Result : null; } }
		public string text { get { return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes); } }

		public string error {
			get {
				if (!request.IsFaulted) {
					return null;
				}
				Exception e = request.Exception.GetBaseException();
				return e.Message;
			}
		}

		public void LoadImageIntoTexture(Texture2D texture)
		{
			texture.LoadImage(bytes);
		}
	}
}
