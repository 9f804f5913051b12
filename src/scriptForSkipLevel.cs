/*
 * Shows the skip-level button, which stays hidden until ActivatingSkipLevel is called through
 * instance.
 */
using UnityEngine;

public class scriptForSkipLevel : MonoBehaviour
{
    public static scriptForSkipLevel instance;

    public GameObject skipLevelButton;

    void Awake()
    {
        instance = this;
    }

    public void ActivatingSkipLevel()
    {
        skipLevelButton.SetActive(true);
    }
}
