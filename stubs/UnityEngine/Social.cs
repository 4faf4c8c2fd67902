// Stand-in for the Unity engine: Social (passed on to Social.Active), AndroidJava (a device: each call is
// printed) and the SceneManagement namespace.
using System;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are built by the host; src only names this namespace.</summary>
    static class SceneManager { }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Unlike Unity, which supplies a default platform when none is set, Active starts null
        /// here, so localUser and both Report calls throw until a test or the host sets it.
        /// </summary>
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }

    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Print("new " + className + "(", args);
        }

        AndroidJavaObject(string className) { this.className = className; }

        static void Print(string call, object[] args) =>
            Console.WriteLine("AndroidJava: " + call + string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a)) + ")");

        /// <summary>A call for an AndroidJavaObject returns one standing for the result; other calls return the default.</summary>
        T Result<T>(string call, object[] args)
        {
            Print(className + "." + call + "(", args);
            // Unlike Unity, no Java runs: each call is only printed, and any result other than an
            // AndroidJavaObject is the type's default.
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + call) : default;
        }

        public void Call(string methodName, params object[] args) => Result<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args) => Result<T>(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("AndroidJava: " + className + "." + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
