/*
 * Ends a round with a half-second disc animation picked by the effect field, then hides every
 * rotating and stacked dot and starts the next round through EventManager.Play. The level index
 * advances only on LevelClear. The field is read at each step, so set effect before calling
 * ApplyEffect.
 */
using System.Collections;
using UnityEngine;

public class RotatorEffect : MonoBehaviour
{
    public static RotatorEffect Instance;

    public enum Effect
    {
        GameOver,
        LevelClear
    }

    public Effect effect;

    void Awake()
    {
        Instance = this;
    }

    public void ApplyEffect()
    {
        StartCoroutine(CoroutineApplyEffect());
    }

    // The disc shakes red on game over and swells green on a clear; DotRotator.Initialization resets it.
    IEnumerator CoroutineApplyEffect()
    {
        Renderer disc = DotRotator.Instance.rendererRotator;
        disc.material.color = effect == Effect.GameOver ? Color.red : Color.green;
        for (float t = 0; t < 0.5f; t += Time.deltaTime)
        {
            if (effect == Effect.GameOver)
                disc.transform.localPosition = new Vector3(Mathf.Sin(t * 80f) * 0.1f, 0f, 0f);
            else
                disc.transform.localScale += new Vector3(Time.deltaTime, Time.deltaTime, 0f);
            yield return null;
        }

        // Hiding the dots returns them to the pool, which hands out only inactive objects.
        foreach (GameObject dot in DotRotator.Instance.listRotatingDot)
            dot.SetActive(false);
        foreach (GameObject dot in DotStack.Instance.listDotStack)
            dot.SetActive(false);

        if (effect == Effect.LevelClear)
            LevelManager.currentLevelIndex++;
        EventManager.Play();
    }
}
