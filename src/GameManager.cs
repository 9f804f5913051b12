/*
 * Holds the current level's settings and the game state, read by other components through the
 * static Instance. On the before-play event it copies the current level's values from
 * LevelManager, so other components read them from here once they run on the later play events.
 * When the app pauses it schedules a local notification through EtceteraAndroid and stores its id;
 * on resume it cancels that one and then every notification.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public enum GameState
    {
        None,
        GamePlay
    }

    public float distanceBetweenPlayingDot;
    public float dotUpwardSpeed;
    public float rotationalSpeed;

    public int initialDot;
    public int playingDot;

    public int initialDirection;
    public bool isDirectionChange;
    public float timeAfterDirectionIsChange;
    public bool isRotationalSpeedChange;
    public float timeAfterRotationalSpeedIsChange;
    public float newRotationalSpeed;

    public GameState currentState;

    private int _notificationId;

    private void OnApplicationPause(bool isPause)

    {

        if (isPause)

        {



            // Delay in seconds: 3 * 24 * 60 * 60 = 259200, three days.
            _notificationId = EtceteraAndroid.scheduleNotification(3 * 24 * 60 * 60, "Aarcher!", "Bow is waiting for you!Come back for more fun!", "Dont forget, more level are added every week! So keep Updated!!!", "five-second-note", -1);



            Debug.Log("notificationId: " + _notificationId);



        }

        else

        {



            EtceteraAndroid.cancelNotification(_notificationId);



            EtceteraAndroid.cancelAllNotifications();



        }



    }



    void Awake()



    {



        Instance = this;



    }



    void OnEnable()

    {
        EventManager.EventBeforePlay += Initialization;
    }

    private void OnDisable()
    {
        EventManager.EventBeforePlay -= Initialization;
    }

    private void Initialization()
    {
        rotationalSpeed = LevelManager.Instance.CurrentLevelDetail.rotationalSpeed;
        initialDot = LevelManager.Instance.CurrentLevelDetail.initialDot;
        playingDot = LevelManager.Instance.CurrentLevelDetail.playingDot;

        // The level's initialDirection is cast to int; DotRotator treats 1 as one way and flips
        // anything else to 1.
        initialDirection = (int)LevelManager.Instance.CurrentLevelDetail.initialDirection;
        isDirectionChange = LevelManager.Instance.CurrentLevelDetail.isDirectionChange;
        timeAfterDirectionIsChange = LevelManager.Instance.CurrentLevelDetail.timeAfterDirectionIsChange;
        isRotationalSpeedChange = LevelManager.Instance.CurrentLevelDetail.isRotationalSpeedChange;
        timeAfterRotationalSpeedIsChange = LevelManager.Instance.CurrentLevelDetail.timeAfterRotationalSpeedIsChange;
        newRotationalSpeed = LevelManager.Instance.CurrentLevelDetail.newRotationalSpeed;
    }
}
