// Stand-in for the OS share sheet (SocialConnector): puts what it was handed on the screen log.
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url, string imagePath)
	{
		Engine.log.Add("share: " + text.Replace("\n", " / ") + " image " + imagePath);
	}
}
