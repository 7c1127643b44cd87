// Replacement for the Haxe C# runtime: haxe.Http, a real HTTP request through HttpClient that answers through onData / onError.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace haxe
{
	public class Http
	{
		static readonly HttpClient client = new HttpClient();

		// Host -> "host:port" to send its requests to instead (e.g. a feed served on 127.0.0.1 in a test); the URL in the code stays as it is.
		public static readonly Dictionary<string, string> redirects = new Dictionary<string, string>();

		public string url;
		public haxe.lang.Function onData;
		public haxe.lang.Function onError;

		public Http(string url) { this.url = url; }

		public void request(bool post)
		{
			var uri = new UriBuilder(url);
			if (redirects.TryGetValue(uri.Host, out var to))
			{
				var target = new Uri("http://" + to);
				uri.Host = target.Host;
				uri.Port = target.Port;
			}
			string body;
			try
			{
				var response = client.Send(new HttpRequestMessage(post ? HttpMethod.Post : HttpMethod.Get, uri.Uri));
				body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) throw new HttpRequestException("Http Error #" + (int) response.StatusCode);
			}
			catch (Exception e)
			{
				onError?.__hx_invoke1_o(0.0, e.Message);
				return;
			}
			onData?.__hx_invoke1_o(0.0, body);
		}
	}
}
