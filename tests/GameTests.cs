/*
 * Drives the game headlessly: each test reloads the scene, feeds it commands such as waits,
 * touches, clicks, pause and resume through Engine, then checks scene objects, static game state,
 * saved preferences and the lines the game writes to the console. The instance constructor resets
 * the static level index and cross-promo flags and sends Console output to a fresh writer before
 * loading, so each test starts on the first level with an empty log. Because that state is static
 * and shared, tests run one at a time. The static constructor makes HttpClient's default proxy a
 * loopback address that nothing listens on until a test starts the cross-promotion server there.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the scene that Main.cs builds and drives it with the player's commands.
public class GameTests
{
    /// <summary>
    /// Loopback URL on a port the OS reported free; requests sent through it fail until
    /// CrossPromoServer binds the same address.
    /// </summary>
    static readonly string proxy;
    readonly StringWriter output = new();

    // The game reaches the cross-promotion server as its proxy, on a free port.
    static GameTests()
    {
        // Port 0 asks the OS for any free port; LocalEndpoint then holds the real one, and Stop
        // releases it so the server can bind it later.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        proxy = "http://" + listener.LocalEndpoint;
        listener.Stop();
        HttpClient.DefaultProxy = new WebProxy(proxy);
    }

    public GameTests()
    {
        // These statics outlive Game.Load, so without the reset one test's level or cross-promo
        // state would carry into the next.
        LevelManager.currentLevelIndex = 0;
        CrossPromo.generatedOnce = CrossPromo.presentcrossPromo = false;
        // Out and Count read everything the game prints after this point, so each test sees only
        // its own messages.
        Console.SetOut(output);
        Game.Load();
    }

    /// <summary>
    /// Commands run in the given order, each fully handled by Engine before the next.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (var command in commands) Engine.Do(command);
    }

    static bool Playing => GameManager.Instance.currentState == GameManager.GameState.GamePlay;
    static float Angle => DotRotator.Instance.transform.rotation.angle;
    static List<GameObject> Ring => DotRotator.Instance.listRotatingDot;
    static List<GameObject> Stack => DotStack.Instance.listDotStack;
    string Out => output.ToString();
    /// <summary>
    /// Counts lines, not occurrences, so a text repeated within one line counts once.
    /// </summary>
    int Count(string text) => Out.Split('\n').Count(l => l.Contains(text));

    /// <summary>
    /// A null command advances the engine without input until the state is GamePlay again, for
    /// example after a game over or a level change.
    /// </summary>
    static void WaitForRound()
    {
        while (!Playing) Engine.Do(null);
    }

    // On the first level a ring arrow passes the bottom every second: shot just before, it hits.
    static void Fail()
    {
        WaitForRound();
        Do("wait 0.9", "", "wait 0.5");
        WaitForRound();
    }

    // Shots that land half way between the ring arrows.
    static void Clear()
    {
        WaitForRound();
        Do("wait 0.3", "", "wait 0.9", "", "wait 0.9", "", "wait 1");
    }

    /// <summary>
    /// Degrees turned over half a second; the sign gives the direction, so about 31 on one level
    /// and about -31 after it reverses.
    /// </summary>
    static float Turn()
    {
        float before = Angle;
        Do("wait 0.5");
        return Angle - before;
    }

    [Fact]
    public void LevelPlaysWithArrowsAroundTheTurningDisc()
    {
        Do("wait 1");
        Assert.True(Playing);
        Assert.Equal(4, Ring.Count);
        // Compared to three decimal places, so every ring arrow sits 1.9 units from the disc
        // centre.
        Assert.All(Ring, d => Assert.Equal(1.9f, (d.transform.position - DotRotator.Instance.transform.position).magnitude, 3));
        Assert.Equal(new[] { -3.1f, -6.1f, -9.1f }, Stack.Select(d => d.transform.position.y));
        Assert.InRange(Angle, -91, -89);
    }

    [Fact]
    public void ShotSticksToTheDiscWithThePushSound()
    {
        Do("", "wait 0.5");
        Assert.Equal(3, Stack.Count);
        Do("touch", "wait 0.3");
        // One shot moves one arrow from the stack to the ring: 4 and 3 become 5 and 2.
        Assert.Equal((5, 2), (Ring.Count, Stack.Count));
        Assert.Same(DotRotator.Instance.transform, Ring[4].transform.parent);
        Assert.Equal(1, Count("sound Arrow_Push"));
    }

    [Fact]
    public void DirectionAndSpeedChangeOnTheLevelsThatHaveThem()
    {
        LevelManager.currentLevelIndex = 1;
        Do("wait 1");
        Assert.InRange(Turn(), 30, 32);
        Do("wait 1");
        Assert.InRange(Turn(), -32, -30);

        Game.Load();
        LevelManager.currentLevelIndex = 2;
        Do("wait 1");
        Assert.InRange(Turn(), -32, -30);
        Do("wait 2");
        Assert.InRange(Turn(), -63, -60);
    }

    [Fact]
    public void ClearingALevelSavesItAndPlaysTheNext()
    {
        Clear();
        Assert.Equal(1, Count("cleared"));
        Assert.Equal(1, LevelLockManager.instance.getNumberOfLevelsCrossed());
        Assert.True(Playing);
        Assert.Equal((1, 5, 4), (LevelManager.currentLevelIndex, Ring.Count, Stack.Count));
    }

    [Fact]
    public void HittingAnArrowEndsTheRoundAndReplaysTheLevel()
    {
        WaitForRound();
        Do("wait 0.9", "", "wait 0.4");
        // The collide sound line must be followed directly by the Gameover line.
        Assert.Contains("sound Arrow_Collide\nGameover", Out);
        // At least one arrow's child is scaled past 1.1 on x after the hit.
        Assert.Contains(Ring.Concat(Stack), d => d.GetComponent<ArrowPrefeb>().childTransform.localScale.x > 1.1f);
        Do("", "wait 2");
        Assert.True(Playing);
        Assert.Equal((0, 4, 3), (LevelManager.currentLevelIndex, Ring.Count, Stack.Count));
    }

    [Fact]
    public void InterstitialShowsOnEveryFourthEndOfARound()
    {
        // Three failed rounds show nothing; the clear that follows is the fourth end of a round,
        // so fails and clears count together.
        for (int i = 0; i < 3; i++) Fail();
        Assert.Equal(0, Count("interstitial"));
        Clear();
        Assert.Equal(1, Count("interstitial"));
    }

    [Fact]
    public void NoInterstitialOnceAdsAreRemoved()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        for (int i = 0; i < 5; i++) Fail();
        Assert.Equal(0, Count("interstitial"));
    }

    [Fact]
    public void SkipLevelIsOfferedOnTheThirdFailureOnceAVideoIsReady()
    {
        Do("wait 0.1");
        // With no initialized video, failures are still counted, but the button is not shown.
        Advertisement.isInitialized = false;
        for (int i = 0; i < 3; i++) Fail();
        Assert.Null(GameObject.Find("SkipLevelButton"));
        Assert.Equal(3, PlayerPrefs.GetInt("FailForSkip"));
        Advertisement.isInitialized = true;
        Fail();
        Assert.NotNull(GameObject.Find("SkipLevelButton"));
        // Showing the button resets the failure count.
        Assert.Equal(0, PlayerPrefs.GetInt("FailForSkip"));
    }

    [Fact]
    public void PauseSchedulesTheComeBackNotificationAndResumeCancelsIt()
    {
        Do("wait 0.1", "pause");
        // Takes the notification id from the scheduling line so that the cancel line for that same
        // id can be matched.
        var id = System.Text.RegularExpressions.Regex.Match(Out, @"notification (\d+) in 259200 s").Groups[1].Value;
        Do("resume");
        Assert.Equal(1, Count($"notification {id} cancelled"));
        Assert.Equal(1, Count("all notifications cancelled"));
    }

    [Fact]
    public void LeaderboardSignsInAndPostsTheLevelsCrossed()
    {
        Do("wait 0.1", "click PopUpThings");
        GooglePlayServicesManager._instance.leaderboard = "board";
        Do("click LeaderBoard");
        Assert.Contains("leaderboard board: 0", Out);
        Clear();
        Do("click LeaderBoard");
        Assert.Contains("leaderboard board: 1", Out);
    }

    [Fact]
    public void PopUpsShowTheMenu()
    {
        Do("wait 0.1", "click LeaderBoard", "click PopUpThings1");
        Assert.DoesNotContain("leaderboard", Out);
        Assert.NotNull(GameObject.Find("Play"));
        Assert.Null(GameObject.Find("PopUpPanel"));

        Game.Load();
        Do("wait 0.1", "click PopUpThings");
        Assert.NotNull(GameObject.Find("LeaderBoard"));
        Assert.Null(GameObject.Find("PopUpThings"));
        Assert.NotNull(GameObject.Find("PopUpPanel"));
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.app&hl=en", Out);
    }

    /// <summary>
    /// Steps at most 200 times with 10 ms sleeps, giving background HTTP work real time to finish;
    /// hitting the limit does not fail, so the assertions that follow decide.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++)
        {
            Engine.Step(null);
            Thread.Sleep(10);
        }
    }

    [Fact]
    public async Task CrossPromotionShowsWhatTheServerSendsAndNothingWithoutIt()
    {
        // With no server, the full budget runs out and no promo may appear.
        RunUntil(() => false);
        Assert.Null(GameObject.Find("PromoImage"));
        Assert.Null(GameObject.Find("DialogBox"));
        Assert.True(Playing);

        // Cleared so that the reloaded scene fetches the promotion again.
        CrossPromo.generatedOnce = false;
        Game.Load();
        var server = CrossPromoServer.Start("--urls", proxy);
        RunUntil(() => GameObject.Find("DialogBox") != null && GameObject.Find("PromoImage") != null);
        await server.StopAsync();
        Assert.Equal("Sweet puzzles for you", GameObject.Find("Title").GetComponent<UILabel>().text);
        Assert.Equal(67, ((Texture2D)GameObject.Find("DialogImage").GetComponent<UITexture>().mainTexture).bytes.Length);
        Do("click PromoImage", "click OkButton", "click CancelButton");
        // The promo image and the Ok button each open a store link, in that order; Cancel only
        // closes the dialog.
        Assert.Contains("open market://details?id=com.example.talkingfriends\nopen market://details?id=com.example.candygame", Out);
        Assert.Null(GameObject.Find("DialogBox"));

        // A second CrossPromo added after one has already run removes its own object.
        new GameObject("SecondCrossPromo").AddComponent<CrossPromo>();
        Do("wait 0.1");
        Assert.Null(GameObject.Find("SecondCrossPromo"));
    }
}
