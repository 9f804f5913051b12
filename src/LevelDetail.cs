/// <summary>
/// Inspector settings for one level: spin speed, starting and playing dot counts, starting
/// direction, and optional timed switches of direction or speed.
/// </summary>
[System.Serializable]
public class LevelDetail
{
    public enum Direction
    {
        Clockwise = -1,
        AntiClockwise = 1
    }

    public float rotationalSpeed;
    public int initialDot;
    public int playingDot;

    public Direction initialDirection;
    public bool isDirectionChange;
    public float timeAfterDirectionIsChange;
    public bool isRotationalSpeedChange;
    public float timeAfterRotationalSpeedIsChange;
    public float newRotationalSpeed;
}
