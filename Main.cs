// The host's part: builds the scene that Unity would load (objects, components, inspector values,
// pooled arrows, UI and which button calls which method), then runs the engine stand-in's frame loop.
using UnityEngine;

public static class Game
{
    /// <summary>
    /// Load must build the whole scene before Run, because Run only steps frames over objects that
    /// already exist, and it returns when input ends or a quit line arrives.
    /// </summary>
    static void Main()
    {
        Load();
        Engine.Run();
    }

    /// <summary>
    /// Each new object starts active, so AddComponent runs the component's Awake at once, before
    /// the caller sets any field. Start runs only on a frame, after Load has set everything.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A UIButton sits beside the label, so a click on the object by name reaches onClick. The
    /// label is returned so its text can be set.
    /// </summary>
    static UILabel Button(string name, Transform parent, System.Action onClick)
    {
        var label = Add<UILabel>(name, parent);
        label.gameObject.AddComponent<UIButton>().onClick = onClick;
        return label;
    }

    public static void Load()
    {
        // Removes every object of a previous load, running OnDisable on active ones, and clears
        // PlayerPrefs and the clock, so Load can rebuild from scratch.
        Engine.Reset();
        var game = Add<GameManager>("GameManager");
        game.distanceBetweenPlayingDot = 3f;
        game.dotUpwardSpeed = 15f;
        game.gameObject.AddComponent<InputManager>();
        // CurrentLevelDetail indexes these modulo their count, so level index 4 replays the second
        // entry: 4 % 3 = 1.
        Add<LevelManager>("LevelManager").levels = new[]
        {
            new LevelDetail { rotationalSpeed = 90, initialDot = 4, playingDot = 3, initialDirection = LevelDetail.Direction.Clockwise },
            new LevelDetail { rotationalSpeed = 60, initialDot = 5, playingDot = 4, initialDirection = LevelDetail.Direction.AntiClockwise,
                isDirectionChange = true, timeAfterDirectionIsChange = 2 },
            new LevelDetail { rotationalSpeed = 60, initialDot = 6, playingDot = 5, initialDirection = LevelDetail.Direction.Clockwise,
                isRotationalSpeedChange = true, timeAfterRotationalSpeedIsChange = 3, newRotationalSpeed = 120 },
        };
        Add<LevelLockManager>("LevelLockManager");

        // Arrows: a 2-unit line sprite, a thin box along it and a round head at the far end.
        var pool = Add<PoolManager>("PoolManager");
        // Ends up holding the Line of the last dot made, which the rotator gets as rendererArrow.
        Renderer line = null;
        // Every dot is named Dot, since GetPooledObj matches by name among the inactive ones.
        for (int i = 0; i < 11; i++)
        {
            var dot = new GameObject("Dot");
            // Deactivated first, so the arrow's Awake waits until the pool hands the dot out and
            // it is activated.
            dot.SetActive(false);
            dot.transform.SetParent(pool.transform);
            var arrow = dot.AddComponent<ArrowPrefeb>();
            arrow.boxCollider2D = dot.AddComponent<BoxCollider2D>();
            // Taken as a segment of ±0.95 along y with radius 0.05, so the box reaches from -1 to
            // 1, matching the 2-unit line.
            arrow.boxCollider2D.size = new Vector3(0.1f, 1.9f);
            arrow.circleCollider2D = dot.AddComponent<CircleCollider2D>();
            arrow.circleCollider2D.radius = 0.2f;
            // Puts the head circle at the line's lower end, one unit below the dot's origin.
            arrow.circleCollider2D.offset = new Vector3(0f, -1f);
            line = Add<Renderer>("Line", dot.transform);
            line.size = new Vector3(0.1f, 2f);
            arrow.childTransform = line.transform;
            pool.pooledObjects.Add(dot);
        }

        var rotator = Add<DotRotator>("Rotator");
        rotator.transform.position = new Vector3(0f, 1.2825f);
        // A trigger, so each side of a contact gets OnTriggerEnter2D once when the contact starts,
        // not every frame.
        var trigger = rotator.gameObject.AddComponent<CircleCollider2D>();
        trigger.radius = 1f;
        trigger.isTrigger = true;
        // Size 4 at scale 0.5 gives bounds extents of 4 × 0.5 × 0.5 = 1, the same as the trigger's
        // radius.
        rotator.rendererRotator = Add<Renderer>("Disc", rotator.transform);
        rotator.rendererRotator.size = new Vector3(4f, 4f);
        rotator.rendererRotator.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        rotator.rendererArrow = line;
        Add<DotStack>("DotStack");
        Add<RotatorEffect>("RotatorEffect");
        Add<CurveArch>("CurveArch").transform.position = new Vector3(0f, -1.5f);

        var sound = Add<SoundManager>("SoundManager");
        // Each clip is named as PlayAudioSourceWithName will look it up.
        sound.audioSources = new[] { "Arrow_Push", "Arrow_Collide" }.Select(clip =>
        {
            var source = sound.gameObject.AddComponent<AudioSource>();
            source.clip = new AudioClip { name = clip };
            return source;
        }).ToArray();

        Add<GoogleMobileAdsDemoScript>("GoogleMobileAds");
        var skip = Add<scriptForSkipLevel>("SkipLevel");
        skip.skipLevelButton = new GameObject("SkipLevelButton");
        skip.skipLevelButton.SetActive(false);

        var popUp = Add<PopUpThings>("PopUpThings");
        var popUp1 = Add<PopUpThings1>("PopUpThings1", new GameObject("PopUpPanel").transform);
        // Both pop-up scripts share these same GameObjects, so a change one makes is seen by the
        // other.
        popUp1.Play = popUp.Play = new GameObject("Play");
        popUp1.Rate = popUp.Rate = new GameObject("Rate");
        popUp1.NewLevel = popUp.NewLevel = new GameObject("NewLevel");
        popUp1.RemoveApps = popUp.RemoveApps = new GameObject("RemoveApps");
        var leaderBoard = Add<UIButton>("LeaderBoard");
        leaderBoard.onClick = Add<GooglePlayServicesManager>("GooglePlayServicesManager").ShowLeaderBoard;
        popUp1.LeaderBoard = popUp.LeaderBoard = leaderBoard.gameObject;

        var promo = Add<CrossPromo>("CrossPromo");
        promo.promoImage = Add<UITexture>("PromoImage", promo.transform);
        promo.promoImage.gameObject.AddComponent<UIButton>().onClick = promo.PromoImageClick;
        promo.promoImage.gameObject.SetActive(false);
        promo.dialogBox = new GameObject("DialogBox");
        promo.dialogBox.transform.SetParent(promo.transform);
        promo.dialogBox.SetActive(false);
        promo.dialogBoxImage = Add<UITexture>("DialogImage", promo.dialogBox.transform);
        promo.titleText = Add<UILabel>("Title", promo.dialogBox.transform);
        promo.appName = Add<UILabel>("AppName", promo.dialogBox.transform);
        promo.okButtonText = Button("OkButton", promo.dialogBox.transform, promo.DialogAppUrlClick);
        promo.cancelButtonText = Button("CancelButton", promo.dialogBox.transform, promo.RemoveDialogBox);
    }
}
