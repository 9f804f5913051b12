/*
 * Starts a round: before-play and on-play handlers run, then GameManager enters GamePlay, then
 * after-play handlers run and see that state.
 */
using UnityEngine;

public class EventManager
{
    public delegate void GameEvent();

    public static event GameEvent EventBeforePlay;
    public static event GameEvent EventOnPlay;
    public static event GameEvent EventAfterPlay;

    public static void Play()
    {
        EventBeforePlay?.Invoke();
        EventOnPlay?.Invoke();
        GameManager.Instance.currentState = GameManager.GameState.GamePlay;
        EventAfterPlay?.Invoke();
    }
}
