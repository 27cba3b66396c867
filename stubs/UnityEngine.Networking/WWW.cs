// Stand-in for the Unity engine (UnityEngine.WWW): a GET request started by the constructor, through .NET's
// HttpClient. Like Unity's (a CustomYieldInstruction), it is an IEnumerator whose MoveNext answers "keep
// waiting" until the response is in, so a coroutine that yields it resumes on the first frame after that.
using System;
using System.Collections;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : IEnumerator, IDisposable
	{
		private readonly CancellationTokenSource m_cancellation = new CancellationTokenSource();
		private readonly Task<WebFetch.Response> m_response;

		public WWW(string url)
		{
			m_response = WebFetch.Get(url, m_cancellation.Token);
		}

		/// <summary>Null on success, else what went wrong. Waits for the response if it is not in yet.</summary>
		public string error => m_response.Result.Error;

		/// <summary>The body as UTF-8 text. Waits for the response if it is not in yet.</summary>
		public string text => Encoding.UTF8.GetString(m_response.Result.Data);

		object IEnumerator.Current => null;

		bool IEnumerator.MoveNext()
		{
			return !m_response.IsCompleted;
		}

		void IEnumerator.Reset()
		{
		}

		/// <summary>Aborts the request if it is still running.</summary>
		public void Dispose()
		{
			m_cancellation.Cancel();
			m_cancellation.Dispose();
		}
	}
}
