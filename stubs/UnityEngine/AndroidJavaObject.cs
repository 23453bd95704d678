// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass): an Android device with a vibrator (not the real engine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Every call made on the vibrator service, e.g. "hasVibrator()", "vibrate(100)", "vibrate([50, 50], -1)", "cancel()".
        public static List<string> Log = new List<string>();
        // Test switch: what the vibrator answers to hasVibrator.
        public static bool DeviceHasVibrator = true;

        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            object answer = null;
            if (methodName == "hasVibrator")
                answer = DeviceHasVibrator;
            else if (typeof(ReturnType) == typeof(AndroidJavaObject))
                answer = new AndroidJavaObject(methodName == "getSystemService" && (string)args[0] == "vibrator"
                    ? "android.os.Vibrator" : "android.content.Context");
            return answer == null ? default(ReturnType) : (ReturnType)answer;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            // UnityPlayer.currentActivity: the game's activity.
            object answer = typeof(FieldType) == typeof(AndroidJavaObject) ? new AndroidJavaObject("android.app.Activity") : null;
            return answer == null ? default(FieldType) : (FieldType)answer;
        }

        // The Vibrator's methods by argument types; JNI finds no other and throws.
        static readonly string[] VibratorMethods = { "vibrate(Int64)", "vibrate(Int64[], Int32)", "cancel()", "hasVibrator()" };

        void Record(string methodName, object[] args)
        {
            if (className != "android.os.Vibrator")
                return;
            string signature = methodName + "(" + string.Join(", ", args.Select(a => a.GetType().Name)) + ")";
            if (!VibratorMethods.Contains(signature))
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + signature + " in android.os.Vibrator");
            Log.Add(methodName + "(" + string.Join(", ", args.Select(a => a is long[] ? "[" + string.Join(", ", (long[])a) + "]" : a.ToString())) + ")");
        }
    }

    public class AndroidJavaException : System.Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
