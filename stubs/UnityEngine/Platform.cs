// Stand-in for the engine's device and platform services: input, the handheld vibrator, the social (sign-in and leaderboard) service and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    /// <summary>Pointer and touches; the host sets them.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
    }

    /// <summary>The device's vibrator: counts the vibrations asked for.</summary>
    public static class Handheld
    {
        public static int Vibrations { get; internal set; }

        public static void Vibrate()
        {
            Vibrations++;
            Debug.Log("[Handheld] vibrate");
        }
    }

    /// <summary>
    /// The platform's sign-in and leaderboard service: signs the user in, keeps and prints each score reported.
    /// </summary>
    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser { get; private set; } = new SocialPlatforms.LocalUser();

        /// <summary>Scores reported while signed in, with their board ids, in order.</summary>
        public static List<(string board, long score)> ReportedScores { get; } = new List<(string, long)>();

        public static int LeaderboardShown { get; private set; }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                ReportedScores.Add((board, score));
                Debug.Log("[Social] score " + score + " reported to " + board);
            }
            callback?.Invoke(localUser.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            LeaderboardShown++;
            Debug.Log("[Social] leaderboard shown");
        }

        internal static void Reset()
        {
            localUser = new SocialPlatforms.LocalUser();
            ReportedScores.Clear();
            LeaderboardShown = 0;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MinAttribute : PropertyAttribute
    {
        public MinAttribute(float min) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { }

    /// <summary>Adding the component first adds the required one when it is missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The player on this device; signing in always succeeds.</summary>
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("[Social] signed in");
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine.Store
{
    /// <summary>The settings an app store's SDK is started with.</summary>
    public class AppInfo
    {
        public string clientId;
        public string clientKey;
        public string appId;
        public string appKey;
        public bool debug;
    }
}
