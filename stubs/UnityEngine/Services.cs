// Stand-ins for Unity's services (not Unity itself): PlayerPrefs kept in memory, Application, Debug,
// WWW over HttpClient, textures, audio that prints the clip it plays, and Social's leaderboard.
using System.Text;

namespace UnityEngine;

public static class PlayerPrefs
{
    internal static readonly Dictionary<string, int> values = new();
    public static int GetInt(string key) => values.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => values[key] = value;
    public static bool HasKey(string key) => values.ContainsKey(key);
}

public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

public static class Application
{
    /// <summary>
    /// Always reports a network; Unity reports the device's actual state.
    /// </summary>
    public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
    public static void OpenURL(string url) => Debug.Log("open " + url);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class Texture : Object { }

public class Texture2D : Texture
{
    public byte[] bytes;
}

public class WWWForm
{
    internal readonly Dictionary<string, string> fields = new();
    public void AddField(string fieldName, string value) => fields[fieldName] = value;
}

public class WWW
{
    static readonly HttpClient client = new();
    readonly string url;
    readonly Task<byte[]> request;

    public WWW(string url, WWWForm form = null)
    {
        this.url = url;
        request = form == null ? client.GetByteArrayAsync(url) : Post(url, form);
    }

    static async Task<byte[]> Post(string url, WWWForm form)
    {
        var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
        return await response.EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync();
    }

    public bool isDone => request.IsCompleted;
    public string text => request.IsCompletedSuccessfully ? Encoding.UTF8.GetString(request.Result) : "";
    /// <summary>
    /// Keeps the raw bytes, named by the url, without decoding them; Unity decodes the image into
    /// pixels.
    /// </summary>
    public Texture2D texture => new() { name = url, bytes = request.IsCompletedSuccessfully ? request.Result : null };
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public void Play() => Debug.Log("sound " + clip.name);
    /// <summary>
    /// Does nothing, and Play only logs the clip name; Unity's source actually plays and stops
    /// sound.
    /// </summary>
    public void Stop() { }
}

public static class Social
{
    internal static bool active;
    static readonly Dictionary<string, long> best = new();
    public static SocialPlatforms.LocalUser localUser { get; } = new();

    public static void ReportScore(long score, string board, Action<bool> callback)
    {
        if (localUser.authenticated) best[board] = Math.Max(score, best.GetValueOrDefault(board));
        callback(localUser.authenticated);
    }

    public static void ShowLeaderboardUI()
    {
        foreach (var entry in best) Debug.Log($"leaderboard {entry.Key}: {entry.Value}");
    }
}
