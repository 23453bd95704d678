// Stand-in for the Facebook SDK for Unity (Facebook.Unity): answers as for a player who logs in.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }

        internal AccessToken(string tokenString) { TokenString = tokenString; }
    }

    public static class FB
    {
        // Test switch: the player cancels the login dialog.
        public static bool LoginCancelled;
        // Calls made: "Init", "ActivateApp", "LogInWithReadPermissions:public_profile", "LogAppEvent:name".
        public static List<string> Calls = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null)
        {
            Calls.Add("Init");
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp() { CheckInit(); Calls.Add("ActivateApp"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            CheckInit();
            Calls.Add("LogInWithReadPermissions:" + string.Join(",", permissions ?? new string[0]));
            if (!LoginCancelled)
                AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"));
            if (callback != null)
                callback(new LoginResult());
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            CheckInit(); Calls.Add("LogAppEvent:" + logEvent);
        }

        /// <summary>Stand-in extra: not initialised, logged out, no calls, the switch back to a login.</summary>
        public static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            LoginCancelled = false;
            Calls.Clear();
        }

        static void CheckInit()
        {
            // The SDK refuses every call before Init.
            if (!IsInitialized)
                throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
        }

        class LoginResult : ILoginResult { }
    }
}
