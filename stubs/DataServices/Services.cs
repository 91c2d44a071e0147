// Stands in for the internet as the game sees it: routes each post to the Facebook REST stand-in or the data server.
using System;
using System.Collections.Generic;

namespace DataServices
{
	public class Services
	{
		public readonly DataServer Server;
		public readonly FacebookCanvas Canvas;

		public Services()
			: this(new DataServer(), new FacebookCanvas())
		{
		}

		public Services(DataServer server, FacebookCanvas canvas)
		{
			Server = server;
			Canvas = canvas;
		}

		/// <summary>The reply body for a form post to url; null when nothing answers there.</summary>
		public string Post(string url, IDictionary<string, string> fields)
		{
			if (url.IndexOf("restserver.php", StringComparison.OrdinalIgnoreCase) >= 0)
				return Canvas.Rest(fields);
			return Server.Handle(url, fields);
		}
	}
}
