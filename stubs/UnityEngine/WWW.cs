// Stand-in for the Unity engine: WWW and WWWForm, doing real HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly StringBuilder _body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (_body.Length > 0) _body.Append('&');
			_body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public byte[] data { get { return Encoding.UTF8.GetBytes(_body.ToString()); } }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	public class WWW : IDisposable
	{
		private static readonly HttpClient _client = new HttpClient();
		internal static int pending;

		private volatile bool _done;
		private float _progress;
		private byte[] _bytes = new byte[0];
		private string _error;

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Interlocked.Increment(ref pending);
			Task.Run(() => Send(postData, headers));
		}

		private async Task Send(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
				using (HttpResponseMessage response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
				using (Stream stream = await response.Content.ReadAsStreamAsync())
				{
					long length = response.Content.Headers.ContentLength ?? 0;
					MemoryStream received = new MemoryStream();
					byte[] buffer = new byte[16384];
					int n;
					while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
					{
						received.Write(buffer, 0, n);
						if (length > 0) _progress = (float)received.Length / length;
					}
					_bytes = received.ToArray();
					if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { _error = e.Message; }
			finally
			{
				_progress = 1f;
				_done = true;
				Interlocked.Decrement(ref pending);
			}
		}

		public bool isDone { get { return _done; } }
		public float progress { get { return _progress; } }
		public string error { get { return _done ? _error : null; } }
		public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// Does nothing here, unlike Unity, where disposing stops a download still running.
		/// </summary>
		public void Dispose() { }
	}
}
