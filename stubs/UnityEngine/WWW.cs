// Stand-in for Unity's WWW and WWWForm: real HTTP through System.Net.Http, GET or a url-encoded
// POST. Only loopback hosts are reached; any other host fails at once, as when offline.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly string url;
		Task<HttpResponseMessage> request;
		byte[] bytes = new byte[0];
		string failure;

		public WWW(string url, WWWForm form = null)
		{
			this.url = url;
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || !uri.IsLoopback)
				failure = "Cannot resolve destination host";
			else
				request = form == null ? client.GetAsync(uri) : client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
		}

		// Blocks until the answer is in: a coroutine waiting on this resumes the next frame.
		internal void Wait()
		{
			if (request == null) return;
			try
			{
				HttpResponseMessage response = request.Result;
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (AggregateException e)
			{
				failure = e.InnerException.Message;
			}
			request = null;
		}

		public string text { get { Wait(); return System.Text.Encoding.UTF8.GetString(bytes); } }
		public string error { get { Wait(); return failure; } }
		// Images are not decoded here: the texture stands for the downloaded picture, or is a blank one.
		public Texture2D texture { get { Wait(); return new Texture2D(8, 8) { name = url }; } }
	}
}
