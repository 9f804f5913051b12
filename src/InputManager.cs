/*
 * Each frame in GamePlay, a single touch that begins this frame or a Space key press pushes the
 * dot stack upward.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    void Update()
    {
        if (GameManager.Instance.currentState == GameManager.GameState.GamePlay)
        {
            // Exactly one touch; frames with two or more touches are ignored.
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    DotStack.Instance.PushDotStackUpward();
                }
            }
        }
        if (GameManager.Instance.currentState == GameManager.GameState.GamePlay)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                DotStack.Instance.PushDotStackUpward();
            }
        }
    }
}
