// Stand-in for the Unity engine (UnityEngine): WWW, handed on to HttpClient. A coroutine that yields it waits
// until the download is done.
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IEnumerator
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<HttpResponseMessage> request;
		byte[] body;
		string failure;

		public WWW(string url)
		{
			try { request = client.GetAsync(url); }
			catch (Exception e) { failure = e.Message; }
		}

		public bool isDone
		{
			get
			{
				if (failure != null || body != null) return true;
				if (!request.IsCompleted) return false;
				if (request.IsFaulted || request.IsCanceled)
					failure = request.Exception != null ? request.Exception.GetBaseException().Message : "Request timed out";
				else if (!request.Result.IsSuccessStatusCode)
					failure = (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
				else body = request.Result.Content.ReadAsByteArrayAsync().Result;
				return true;
			}
		}

		/// <summary>Null while downloading and after a good download; the reason otherwise.</summary>
		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone && body != null ? System.Text.Encoding.UTF8.GetString(body) : ""; } }

		// Yielded from a coroutine, it keeps it waiting frame by frame until done.
		object IEnumerator.Current { get { return null; } }
		bool IEnumerator.MoveNext() { return !isDone; }
		void IEnumerator.Reset() { }
	}
}
