// Stand-ins for the plug-ins (not the real ones): NGUI's label, texture and button, MiniJSON over
// System.Text.Json, the ad plug-in's script, Unity Ads, Play Games sign-in, Etcetera's notifications.
using System.Text.Json;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

// Calls the method that the scene gives it, as NGUI's button does for one picked in the inspector.
public class UIButton : MonoBehaviour
{
    public Action onClick;
    void OnClick() => onClick();
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public static GoogleMobileAdsDemoScript _instance;
    void Awake() => _instance = this;
    public void ShowInterstitial() => print("interstitial ad shown");
}

public static class EtceteraAndroid
{
    static int lastId;

    /// <summary>
    /// Only logs and returns a counting id; no notification is posted, unlike the plug-in.
    /// </summary>
    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
    {
        Debug.Log($"notification {++lastId} in {secondsFromNow} s: {title} {subtitle} {tickerText}");
        return lastId;
    }

    public static void cancelNotification(int id) => Debug.Log($"notification {id} cancelled");
    public static void cancelAllNotifications() => Debug.Log("all notifications cancelled");
}

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) => Convert(JsonDocument.Parse(json).RootElement);

        static object Convert(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out long l) ? (object)l : e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate() => Social.active = true;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated;
        public void Authenticate(Action<bool> callback) => callback(authenticated = Social.active);
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported = true, allowPrecache, isInitialized;
        /// <summary>
        /// Marks the SDK ready at once, so isReady is true right after Initialize; in Unity Ads,
        /// readiness waits for an ad to load.
        /// </summary>
        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool isReady() => isInitialized;
    }
}
