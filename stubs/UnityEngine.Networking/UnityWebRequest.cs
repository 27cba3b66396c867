// Stand-in for the Unity engine (UnityEngine.Networking.UnityWebRequest, DownloadHandler): a GET request
// through .NET's HttpClient. Send starts it and returns an AsyncOperation that the player loop completes
// (at EngineLoop.Updated) once the response is in, so a coroutine that yields it resumes the frame after.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		private readonly UnityWebRequest m_request;

		internal DownloadHandler(UnityWebRequest request)
		{
			m_request = request;
		}

		/// <summary>The body received; null until the request is done, empty if nothing was received.</summary>
		public byte[] data => m_request.m_response != null && m_request.m_response.IsCompleted ? m_request.m_response.Result.Data : null;
	}

	public class UnityWebRequest
	{
		private static readonly List<UnityWebRequest> s_inFlight = new List<UnityWebRequest>();

		private readonly string m_url;
		private AsyncOperation m_operation;
		internal Task<WebFetch.Response> m_response;

		static UnityWebRequest()
		{
			EngineLoop.Updated += CompleteFinished;
			EngineLoop.Resetting += s_inFlight.Clear;
		}

		private UnityWebRequest(string url)
		{
			m_url = url;
			downloadHandler = new DownloadHandler(this);
		}

		public DownloadHandler downloadHandler { get; }

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri);
		}

		public AsyncOperation Send()
		{
			m_operation = new AsyncOperation();
			m_response = WebFetch.Get(m_url, CancellationToken.None);
			s_inFlight.Add(this);
			return m_operation;
		}

		private static void CompleteFinished()
		{
			for (int i = s_inFlight.Count - 1; i >= 0; i--)
			{
				UnityWebRequest request = s_inFlight[i];
				if (request.m_response.IsCompleted)
				{
					s_inFlight.RemoveAt(i);
					request.m_operation.Complete();
				}
			}
		}
	}
}
