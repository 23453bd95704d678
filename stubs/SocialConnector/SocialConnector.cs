// Stand-in for the SocialConnector plugin (the native share sheet): keeps the last share.
namespace SocialConnector
{
    public static class SocialConnector
    {
        // What the last Share call handed to the share sheet, and how many shares were made.
        public static string LastText, LastUrl, LastTextureUrl;
        public static int ShareCount;

        public static void Share(string text, string url, string textureUrl)
        {
            LastText = text;
            LastUrl = url;
            LastTextureUrl = textureUrl;
            ShareCount++;
        }
    }
}
