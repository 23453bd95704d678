// Stand-in for the SocialConnector plugin (the native share sheet): keeps the last share.
namespace SocialConnector
{
    public static class SocialConnector
    {
        // What the last Share call handed to the share sheet.
        public static string LastText, LastTextureUrl;

        public static void Share(string text, string url, string textureUrl)
        {
            LastText = text;
            LastTextureUrl = textureUrl;
        }
    }
}
