// Stand-in of the Android device behind Unity's AndroidJavaClass / AndroidJavaObject: the current activity,
// its package manager, and a launch intent only for the one installed package, this game (Application.identifier).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) => (T)(object)(className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
            ? new AndroidJavaObject("android.app.Activity")
            : throw new InvalidOperationException(className + " has no " + fieldName));

        public T Call<T>(string methodName, params object[] args) => (T)(object)((className, methodName) switch
        {
            ("android.app.Activity", "getPackageManager") => new AndroidJavaObject("android.content.pm.PackageManager"),
            ("android.content.pm.PackageManager", "getLaunchIntentForPackage") =>
                Application.identifier.Equals(args[0]) ? new AndroidJavaObject("android.content.Intent") : null,
            _ => throw new InvalidOperationException(className + " has no " + methodName),
        });
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
