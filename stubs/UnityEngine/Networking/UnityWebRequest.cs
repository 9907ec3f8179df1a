// Stand-in for the Unity engine: UnityEngine.Networking (UnityWebRequest, DownloadHandler); requests are real, over HttpClient, and file paths or file:// URLs are read from disk.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] m_Data;
		public byte[] data => m_Data;
		public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
		public bool isDone { get; internal set; }
		public void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

		private static readonly HttpClient s_Client = new HttpClient();
		private Task m_Task;

		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public Result result { get; private set; } = Result.InProgress;
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }

		/// <summary>
		/// Each call starts a new request and returns a new operation, even if the request was
		/// already sent. Unity instead throws on a second send.
		/// </summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var operation = new UnityWebRequestAsyncOperation { webRequest = this };
			// The operation completes on the frame loop's thread, as the coroutine that waits on it runs there.
			SynchronizationContext context = SynchronizationContext.Current;
			m_Task = Task.Run(RunAsync).ContinueWith(_ =>
			{
				if (context != null) context.Post(__ => Complete(operation), null);
				else Complete(operation);
			}, TaskScheduler.Default);
			return operation;
		}

		private async Task RunAsync()
		{
			try
			{
				string path = LocalPath(url);
				if (path != null)
				{
					if (!File.Exists(path)) { Fail(Result.ConnectionError, "Cannot connect to destination host"); return; }
					byte[] bytes = await File.ReadAllBytesAsync(path);
					Succeed(200, bytes);
					return;
				}
				using var message = new HttpRequestMessage(new HttpMethod(method), url);
				using HttpResponseMessage response = await s_Client.SendAsync(message);
				responseCode = (long)response.StatusCode;
				byte[] body = await response.Content.ReadAsByteArrayAsync();
				if (downloadHandler != null) downloadHandler.m_Data = body;
				if (response.IsSuccessStatusCode) result = Result.Success;
				else Fail(Result.ProtocolError, $"HTTP/1.1 {responseCode} {response.ReasonPhrase}");
			}
			catch (HttpRequestException e) { Fail(Result.ConnectionError, e.InnerException?.Message ?? e.Message); }
			catch (Exception e) { Fail(Result.ConnectionError, e.Message); }
		}

		// A file:// URL, or a path with no scheme, names a file on this machine.
		private static string LocalPath(string url)
		{
			if (string.IsNullOrEmpty(url)) return null;
			if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.IsFile) return uri.LocalPath;
			return Path.IsPathRooted(url) && !url.Contains("://") ? url : null;
		}

		private void Succeed(long code, byte[] bytes)
		{
			responseCode = code;
			if (downloadHandler != null) downloadHandler.m_Data = bytes;
			result = Result.Success;
		}

		private void Fail(Result kind, string message) { result = kind; error = message; }

		private void Complete(UnityWebRequestAsyncOperation operation)
		{
			isDone = true;
			if (downloadHandler != null) downloadHandler.isDone = true;
			operation.MarkDone();
		}

		public void Dispose() => downloadHandler?.Dispose();
	}
}
