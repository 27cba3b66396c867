// Stand-in for the Unity engine's web transport, shared by UnityEngine.WWW and
// UnityEngine.Networking.UnityWebRequest: one HTTP GET through .NET's HttpClient. A request that cannot
// reach the server (no network, unknown host, bad URL) ends with an error, as on a phone offline.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	internal static class WebFetch
	{
		internal sealed class Response
		{
			public Response(byte[] data, string error)
			{
				Data = data;
				Error = error;
			}

			/// <summary>The body received; empty when nothing was.</summary>
			public byte[] Data { get; }
			/// <summary>Null on success; else the transport error, or "status reason" for an HTTP error status.</summary>
			public string Error { get; }
		}

		private static readonly HttpClient s_client = new HttpClient();

		public static async Task<Response> Get(string url, CancellationToken cancellation)
		{
			try
			{
				using HttpResponseMessage response = await s_client.GetAsync(url, cancellation).ConfigureAwait(false);
				byte[] data = await response.Content.ReadAsByteArrayAsync(cancellation).ConfigureAwait(false);
				string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
				return new Response(data, error);
			}
			catch (Exception e)
			{
				return new Response(Array.Empty<byte>(), e.Message);
			}
		}
	}
}
