using System.Collections;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;
    public static int currentLevelIndex;

    public LevelDetail[] levels;

    public LevelDetail CurrentLevelDetail
    {
        get { return levels[currentLevelIndex % levels.Length]; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(PlayFirstLevel());
    }

    // One frame later every Start has run, so the first round can begin.
    IEnumerator PlayFirstLevel()
    {
        yield return null;
        EventManager.Play();
    }
}
