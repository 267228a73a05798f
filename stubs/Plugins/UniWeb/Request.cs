// Stand-in for the UniWeb plug-in (namespace HTTP): Request and Response as the game's
// UniWebHttpLoader uses them, handed on to System.Net.Http.HttpClient. The client goes through the
// proxy named by the HTTP_PROXY setting when it is set, which is how a run points the game's server
// hosts at the local server stand-in. As with UniWeb, the completion callback runs on the engine's
// main thread during a frame (queued with EngineHost.RunOnMainThread).
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP {
	public class Request {
		static readonly object clientLock = new object();
		static HttpClient client;
		static string clientProxy;

		string method;
		string uri;
		byte[] body;
		string contentType;

		/// <summary>Seconds before the request is given up; 0 or less waits without limit.</summary>
		public float timeout;
		/// <summary>Set when the request failed to complete (transport error or timeout).</summary>
		public Exception exception;
		/// <summary>The answer, set when the request completed, whatever its status.</summary>
		public Response response;

		public Request(string method, string uri) {
			this.method = method;
			this.uri = uri;
		}

		/// <summary>
		/// A request with a form body is sent as a POST.
		/// </summary>
		public Request(string uri, WWWForm form) {
			this.method = "POST";
			this.uri = uri;
			this.body = form.data;
			this.contentType = form.headers["Content-Type"] as string;
		}

		/// <summary>
		/// Sends the request in the background; the callback gets this request on the main thread
		/// with either response or exception set.
		/// </summary>
		public void Send(Action<Request> completedCallback) {
			EngineHost.RunWhenDone(Task.Run(() => SendAndWait()), () => {
				if (completedCallback != null) {
					completedCallback(this);
				}
			});
		}

		async Task SendAndWait() {
			try {
				HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method.ToUpperInvariant()), uri);
				if (body != null) {
					message.Content = new ByteArrayContent(body);
					message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType == null ? "application/x-www-form-urlencoded" : contentType);
				}
				using (CancellationTokenSource cts = new CancellationTokenSource()) {
					if (timeout > 0) {
						cts.CancelAfter(TimeSpan.FromSeconds(timeout));
					}
					using (HttpResponseMessage answer = await Client().SendAsync(message, cts.Token)) {
						byte[] bytes = await answer.Content.ReadAsByteArrayAsync();
						response = new Response((int)answer.StatusCode, bytes);
					}
				}
			} catch (OperationCanceledException) {
				exception = new TimeoutException("Request timed out: " + uri);
			} catch (Exception e) {
				exception = e;
			}
		}

		/// <summary>
		/// One client per proxy setting; a new one is made when HTTP_PROXY changes (for instance
		/// when the local server is restarted on another port).
		/// </summary>
		static HttpClient Client() {
			string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
			if (string.IsNullOrEmpty(proxy)) {
				proxy = Environment.GetEnvironmentVariable("http_proxy");
			}
			lock (clientLock) {
				if (client == null || clientProxy != proxy) {
					HttpClientHandler handler = new HttpClientHandler();
					if (!string.IsNullOrEmpty(proxy)) {
						handler.Proxy = new WebProxy(proxy, false);
						handler.UseProxy = true;
					} else {
						handler.UseProxy = false;
					}
					client = new HttpClient(handler);
					client.Timeout = Timeout.InfiniteTimeSpan;
					clientProxy = proxy;
				}
				return client;
			}
		}
	}

	public class Response {
		/// <summary>The HTTP status code.</summary>
		public int status;
		byte[] bytes;

		public Response(int status, byte[] bytes) {
			this.status = status;
			this.bytes = bytes;
		}

		public byte[] Bytes {
			get { return bytes; }
		}

		/// <summary>The body read as UTF-8 text.</summary>
		public string Text {
			get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); }
		}
	}
}
