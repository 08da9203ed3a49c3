// Stand-in for the share-sheet plug-in: prints what would be shared, with the image file's size
// as it is when shared.
using System;
using System.IO;

public static class SocialConnector {
	public static void Share(string text, string url, string imagePath) {
		string image = imagePath == null ? "" : File.Exists(imagePath) ? " (" + new FileInfo(imagePath).Length + " bytes)" : " (no file)";
		Console.WriteLine("[share] text: {0}\n[share] url: {1}\n[share] image: {2}{3}", text, url, imagePath, image);
	}
}
