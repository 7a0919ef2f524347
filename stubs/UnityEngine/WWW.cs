// Stand-in for the Unity engine (UnityEngine): WWW, a real HTTP request, and the form it posts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static List<Task> pending = new List<Task>();
		readonly Task request;
		string body = string.Empty;
		string failure;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			request = Send(url, form);
			lock (pending) pending.Add(request);
		}

		async Task Send(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage answer = form == null ? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				body = await answer.Content.ReadAsStringAsync();
				if (!answer.IsSuccessStatusCode) failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return isDone ? body : string.Empty; } }
		public string error { get { return isDone ? failure : null; } }

		// The player loop lets requests on this machine finish before each frame, so a run of
		// frames sees the same answers however fast it goes.
		internal static void Settle()
		{
			Task[] waiting;
			lock (pending) { waiting = pending.ToArray(); pending.Clear(); }
			Task.WaitAll(waiting);
		}
	}

	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
	}
}
