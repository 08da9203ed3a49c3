// Stand-in for the share-sheet plug-in: prints what would be shared.
using System;

public static class SocialConnector {
	public static void Share(string text, string url, string imagePath) {
		Console.WriteLine("[share] text: {0}\n[share] url: {1}\n[share] image: {2}", text, url, imagePath);
	}
}
