// Stand-in for the game's server: an HTTP server on 127.0.0.1 that answers the game's requests.
// POST api/<name> runs the handler added under that name with the request's form fields and
// answers its reply as JSON; GET master/<table>.json and any other GET serve files from data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server : IDisposable
	{
		private readonly HttpListener _listener = new HttpListener();
		private readonly Dictionary<string, Func<Dictionary<string, string>, object>> _handlers =
			new Dictionary<string, Func<Dictionary<string, string>, object>>();

		public string BaseUrl { get; }
		public string DataPath { get; }
		public GameApi Api { get; }

		// stateFolder keeps the accounts across runs; without it they last for the run.
		public Server(int port, string dataPath = null, string stateFolder = null)
		{
			BaseUrl = "http://127.0.0.1:" + port + "/";
			DataPath = Path.GetFullPath(dataPath ?? Path.Combine(AppContext.BaseDirectory, "GameServerData"));
			_listener.Prefixes.Add(BaseUrl);
			Api = new GameApi(this, stateFolder);
		}

		// A port that is free now, for tests.
		public static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// Answers POST api/<name>; the reply is written as a JSON object.
		public void Handle(string name, Func<Dictionary<string, string>, object> handler) { _handlers[name] = handler; }

		public void Start()
		{
			_listener.Start();
			Task.Run(Loop);
		}

		public void Dispose() { _listener.Close(); }

		private async Task Loop()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await _listener.GetContextAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			try
			{
				string path = context.Request.Url.AbsolutePath.TrimStart('/');
				byte[] body = null;
				if (path.StartsWith("api/") && context.Request.HttpMethod == "POST"
					&& _handlers.TryGetValue(path.Substring(4), out Func<Dictionary<string, string>, object> handler))
				{
					string form = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
					object reply;
					lock (_handlers)
					{
						reply = handler(ParseForm(form));
						Api.Save();
					}
					body = JsonSerializer.SerializeToUtf8Bytes(reply);
					response.ContentType = "application/json";
				}
				else if (context.Request.HttpMethod == "GET")
				{
					string file = Path.GetFullPath(Path.Combine(DataPath, Uri.UnescapeDataString(path)));
					if (file.StartsWith(DataPath + Path.DirectorySeparatorChar) && File.Exists(file)) body = File.ReadAllBytes(file);
				}
				if (body == null) response.StatusCode = 404;
				else
				{
					response.ContentLength64 = body.Length;
					response.OutputStream.Write(body, 0, body.Length);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("GameServer: " + e.Message);
				response.StatusCode = 500;
			}
			response.Close();
		}

		public static Dictionary<string, string> ParseForm(string form)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string pair in form.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=', 2);
				fields[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : string.Empty;
			}
			return fields;
		}
	}
}
