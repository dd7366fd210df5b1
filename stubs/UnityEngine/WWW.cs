// Stand-in for Unity's WWW and WWWForm: a real HTTP POST of the form, done at once (blocking) so
// that runs repeat; a coroutine that yields it goes on at the next frame. The setting WWW_HOST
// (an environment variable, host:port) sends every address that the code names to that server,
// such as the game server's stand-in on this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	public class WWW
	{
		/// <summary>The answer's text, when there was no error.</summary>
		public string data { get; private set; } = "";

		/// <summary>Null on success, else what went wrong (such as "500 Internal Server Error").</summary>
		public string error { get; private set; }

		public WWW(string url, WWWForm form)
		{
			try
			{
				UriBuilder uri = new UriBuilder(url);
				string host = Environment.GetEnvironmentVariable("WWW_HOST");
				if (!string.IsNullOrEmpty(host))
				{
					string[] parts = host.Split(':');
					uri.Host = parts[0];
					uri.Port = parts.Length > 1 ? int.Parse(parts[1]) : 80;
				}
				using HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
				HttpResponseMessage response = client.PostAsync(uri.Uri, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
				string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (response.IsSuccessStatusCode)
					data = body;
				else
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException || e is UriFormatException)
			{
				error = e.Message;
			}
		}
	}
}
