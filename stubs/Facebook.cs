// Stand-in for the Facebook SDK (a social service, not rebuilt): FB.Feed keeps the last post; the
// namespaces Facebook.Unity and Facebook.MiniJSON exist for the scripts' using directives.
using System.Collections.Generic;
using Facebook.Unity;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate(object result);
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
	}
}

public static class FB
{
	// The service's side: the ten texts of the last post, in the order Feed takes them.
	public static string[] lastPost;

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		lastPost = new[] { toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference };
		if (callback != null)
			callback(null);
	}
}
