/*
 * When an arrow touches something during play, the round ends once: all audio stops, a collision
 * sound plays, the game state leaves GamePlay and the arrow's colliders turn off. A coroutine then
 * moves both objects to the same height, stretches and shrinks their child transforms, updates
 * fail counters in PlayerPrefs that can show an interstitial or enable level skipping, and starts
 * the rotator's game-over effect. OnEnable turns the colliders back on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class ArrowPrefeb : MonoBehaviour
{
    public BoxCollider2D boxCollider2D;
    public CircleCollider2D circleCollider2D;
    public Transform childTransform;
    /// <summary>
    /// Set in Start, so it points to the last arrow whose Start ran.
    /// </summary>
    public static ArrowPrefeb instance;

    void OnEnable()
    {
        boxCollider2D.enabled = true;
        circleCollider2D.enabled = true;
    }

    void Start()
    {
        instance = this;
    }

    void OnCollisionStay2D(Collision2D other)
    {
        if (GameManager.Instance.currentState == GameManager.GameState.GamePlay)
        {
            SoundManager.Instance.StopAllAudioSource();
            SoundManager.Instance.PlayAudioSourceWithName("Arrow_Collide");
            print("Gameover");
            // OnCollisionStay2D fires every physics step, so leaving GamePlay makes only the first
            // contact run this.
            GameManager.Instance.currentState = GameManager.GameState.None;

            boxCollider2D.enabled = false;
            circleCollider2D.enabled = false;

            StartCoroutine(GameOverEffect(other.transform));
        }
    }

    IEnumerator GameOverEffect(Transform otherTransform)
    {
        yield return null;

        var pos = transform.position;
        pos.y = -0.6175f;
        transform.position = pos;

        var otherPos = otherTransform.position;
        otherPos.y = -0.6175f;
        otherTransform.position = otherPos;

        Transform otherChildTransform = otherTransform.GetChild(0);

        // The other child's starting scale becomes the final scale for both children.
        Vector3 storedScale = otherChildTransform.localScale;
        while (childTransform.localScale.x < 1.4f)
        {
            // Grows one unit per second, so going from 1.0 to 1.4 takes about 0.4 s.
            childTransform.localScale += new Vector3(Time.deltaTime, 0, 0);
            otherChildTransform.localScale += new Vector3(Time.deltaTime, 0, 0);
            yield return null;
        }

        while (childTransform.localScale.x > storedScale.x)
        {
            childTransform.localScale -= new Vector3(Time.deltaTime, 0, 0);
            otherChildTransform.localScale -= new Vector3(Time.deltaTime, 0, 0);
            yield return null;
        }

        childTransform.localScale = storedScale;
        otherChildTransform.localScale = storedScale;

        PlayerPrefs.SetInt("Fail", PlayerPrefs.GetInt("Fail") + 1);

        if (!PlayerPrefs.HasKey("RemoveAds"))
        {
            // An interstitial shows on every fourth fail, then the counter resets.
            if (PlayerPrefs.GetInt("Fail") > 3)
            {
                GoogleMobileAdsDemoScript._instance.ShowInterstitial();
                PlayerPrefs.SetInt("Fail", 0);
            }
        }

        PlayerPrefs.SetInt("FailForSkip", PlayerPrefs.GetInt("FailForSkip") + 1);

        if (PlayerPrefs.GetInt("FailForSkip") > 2)
        {
            // If no ad is ready, the counter keeps growing, and the skip is enabled on the next
            // fail when an ad is ready.
            if (Advertisement.isReady())
            {
                PlayerPrefs.SetInt("FailForSkip", 0);
                scriptForSkipLevel.instance.ActivatingSkipLevel();
            }
        }

        RotatorEffect.Instance.effect = RotatorEffect.Effect.GameOver;
        RotatorEffect.Instance.ApplyEffect();
    }
}
