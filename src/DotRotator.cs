/*
 * Runs the spinning wheel that dots attach to. On the play event it resets the wheel and places
 * initialDot pooled dots evenly around a circle of radius radialDistance as its children. On the
 * after-play event it copies speed and direction settings from GameManager and spins every frame
 * while in GamePlay, flipping direction and swapping speed at fixed intervals when enabled. When a
 * dot from DotStack enters its trigger, the dot snaps to the bottom of the circle, moves from the
 * stack's list to this one and is reparented so it spins with the wheel. An empty stack starts the
 * level-clear routine, which saves progress, may show an interstitial and plays the clear effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class DotRotator : MonoBehaviour
{
    public static DotRotator Instance;

    public List<GameObject> listRotatingDot = new List<GameObject>();

    public Renderer rendererRotator;
    public Renderer rendererArrow;

    private int direction;
    private float rotationalSpeed;
    private bool isDirectionChange;
    private bool isSpeedChange;
    private float timeForChangeDirection, timeForChangeSpeed;
    private float radialDistance;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Wheel half-height plus arrow half-height, less 0.1 so dots overlap a little; extents of
        // 1.0 and 0.3 give 1.2.
        radialDistance = rendererRotator.bounds.extents.y + rendererArrow.bounds.extents.y - 0.1f;
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    private void OnEnable()
    {
        EventManager.EventOnPlay += Initialization;
        EventManager.EventAfterPlay += SpinDotRotator;
    }

    private void OnDisable()
    {
        EventManager.EventOnPlay -= Initialization;
        EventManager.EventAfterPlay -= SpinDotRotator;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only dots still parented to the stack count; dots already on the wheel are children of
        // this transform.
        if (other.transform.parent == DotStack.Instance.transform)
        {
            if (GameManager.Instance.currentState == GameManager.GameState.GamePlay)
            {
                SoundManager.Instance.PlayAudioSourceWithName("Arrow_Push");
            }

            // Stops the stack's upward push, so it does not keep rising after a dot lands.
            DotStack.Instance.StopAllCoroutines();

            GameObject firstDot = DotStack.Instance.listDotStack[0];

            float prevDotPosY = firstDot.transform.position.y;
            // Snaps the dot straight below the wheel's centre at the circle's radius, with x at 0.
            firstDot.transform.position = new Vector3(0f, -radialDistance + transform.position.y, 0f);
            float currDotPosY = firstDot.transform.position.y;

            DotStack.Instance.listDotStack.Remove(firstDot);
            listRotatingDot.Add(firstDot);

            firstDot.transform.SetParent(transform);
            // The dot is already reparented, so only the remaining stack moves, by the same
            // displacement the dot had: a dot snapped from -2.0 to -1.2 lifts the stack by 0.8.
            DotStack.Instance.transform.position -= new Vector3(0, prevDotPosY - currDotPosY, 0);

            // Landing the last stack dot clears the level.
            if (DotStack.Instance.listDotStack.Count == 0)
            {
                StartCoroutine(EffectClearLevel());
            }
        }
    }

    private void CheckForDirectionChange()
    {
        if (isDirectionChange && Time.time > timeForChangeDirection)
        {
            // Toggles between 1 and -1; any value other than 1 becomes 1 on a flip.
            direction = direction == 1 ? -1 : 1;
            // Adds the interval to the scheduled time, not to Time.time, so flips stay on a fixed
            // grid: start 10 with interval 3 flips at 13, 16 and 19.
            timeForChangeDirection += GameManager.Instance.timeAfterDirectionIsChange;
        }
    }

    private void CheckForSpeedChange()
    {
        if (isSpeedChange && Time.time > timeForChangeSpeed)
        {
            // Swaps between the base and the new speed; any value other than the base becomes the
            // base.
            rotationalSpeed = rotationalSpeed == GameManager.Instance.rotationalSpeed ? GameManager.Instance.newRotationalSpeed : GameManager.Instance.rotationalSpeed;

            timeForChangeSpeed += GameManager.Instance.timeAfterRotationalSpeedIsChange;
        }
    }

    private IEnumerator CoroutineSpinDotRotator()
    {
        // The loop, and with it the rotation, ends as soon as the state leaves GamePlay.
        while (GameManager.Instance.currentState == GameManager.GameState.GamePlay)
        {
            CheckForDirectionChange();
            

            CheckForSpeedChange();
           
            // Degrees per second about the z axis; the sign of direction picks the way.
            transform.Rotate(0f, 0f, direction * Time.deltaTime * rotationalSpeed);

            yield return null;
        }
    }

    private IEnumerator EffectClearLevel()
    {
        // Two frames pass before the state check, so the clear counts only if the game is still in
        // GamePlay after them.
        yield return null;
        yield return null;

        // Setting the state to None first stops the spin loop and input and keeps this block from
        // running twice.
        if (GameManager.Instance.currentState == GameManager.GameState.GamePlay)
        {
            print("cleared");
            GameManager.Instance.currentState = GameManager.GameState.None;
            // Stores levels crossed as index plus one, only when higher than the saved count:
            // clearing index 4 saves 5 unless 5 or more is saved.
            if (LevelLockManager.instance.getNumberOfLevelsCrossed() < LevelManager.currentLevelIndex + 1)
            {
                LevelLockManager.instance.setNumberOfLevelsCrossed(LevelManager.currentLevelIndex + 1);
            }
            Debug.Log("my current level = " + LevelManager.currentLevelIndex);
            // Counts clears under "Fail"; without RemoveAds, the fourth clear (count 4, above 3)
            // shows an interstitial and resets the count to 0.
            PlayerPrefs.SetInt("Fail", PlayerPrefs.GetInt("Fail") + 1);
            if (!PlayerPrefs.HasKey("RemoveAds") && PlayerPrefs.GetInt("Fail") > 3)
            {
                GoogleMobileAdsDemoScript._instance.ShowInterstitial();
                PlayerPrefs.SetInt("Fail", 0);
            }
            

            RotatorEffect.Instance.effect = RotatorEffect.Effect.LevelClear;
            RotatorEffect.Instance.ApplyEffect();
        }
    }

    private void Initialization()
    {
        rendererRotator.gameObject.transform.localPosition = Vector3.zero;
        rendererRotator.gameObject.transform.rotation = Quaternion.identity;
        rendererRotator.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        rendererRotator.material.color = Color.white;

        transform.rotation = Quaternion.identity;

        // The list is cleared before refilling, so only this level's dots are tracked.
        listRotatingDot.Clear();

        int initialDot = GameManager.Instance.initialDot;
        // Even spacing: 6 dots give 60 degrees, placed at 0, 60, up to 300.
        float angle = 360 / (float)initialDot;
        for (int i = 0; i < initialDot; i++)
        {
            GameObject dot = PoolManager.Instance.GetPooledObj("Dot", -1);

            Vector3 position = new Vector3();
            position.x = Mathf.Cos(i * angle * Mathf.Deg2Rad) * radialDistance;
            position.y = Mathf.Sin(i * angle * Mathf.Deg2Rad) * radialDistance + transform.position.y;
            position.z = 0f;

            dot.transform.position = position;
            // Turns each dot so its up axis points toward the wheel's centre.
            dot.transform.rotation = Quaternion.FromToRotation(Vector3.up, transform.position - dot.transform.position);
            dot.transform.SetParent(transform);
            dot.SetActive(true);

            listRotatingDot.Add(dot);
        }
    }

    private void SpinDotRotator()
    {
        // Reads settings that GameManager filled on the before-play event; both timers count from
        // this moment.
        direction = GameManager.Instance.initialDirection;
        rotationalSpeed = GameManager.Instance.rotationalSpeed;
        isDirectionChange = GameManager.Instance.isDirectionChange;
        isSpeedChange = GameManager.Instance.isRotationalSpeedChange;
        timeForChangeDirection = Time.time + GameManager.Instance.timeAfterDirectionIsChange;
        timeForChangeSpeed = Time.time + GameManager.Instance.timeAfterRotationalSpeedIsChange;

        StartCoroutine(CoroutineSpinDotRotator());
    }
}
