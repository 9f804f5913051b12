/*
 * Holds the column of dots waiting below the wheel. On the play event it places playingDot pooled
 * dots in a vertical line under the wheel, distanceBetweenPlayingDot apart, as children, with the
 * list ordered from the top dot down. Each push from InputManager plays the arch effect and moves
 * the whole stack up at dotUpwardSpeed until the top dot reaches the wheel's lower edge, where
 * DotRotator takes that dot and stops the push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DotStack : MonoBehaviour
{
    public static DotStack Instance;

    public List<GameObject> listDotStack = new List<GameObject>();

    private float speed;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Read once in Start; later changes to dotUpwardSpeed are not picked up.
        speed = GameManager.Instance.dotUpwardSpeed;
    }

    private void OnEnable()
    {
        EventManager.EventOnPlay += Initialization;
    }

    private void OnDisable()
    {
        EventManager.EventOnPlay -= Initialization;
    }

    public void PushDotStackUpward()
    {
        CurveArch.Instance.CurveArchLineEffect();
        StartCoroutine(CoroutinePushDotStackUpward());
    }

    private IEnumerator CoroutinePushDotStackUpward()
    {
        // Stops when the state leaves GamePlay, the list is empty, or the top dot (index 0)
        // reaches the wheel's lower bound.
        while (GameManager.Instance.currentState == GameManager.GameState.GamePlay && listDotStack.Count > 0 && listDotStack[0].transform.position.y < DotRotator.Instance.rendererRotator.bounds.min.y)
        {
			transform.Translate (0, Time.deltaTime * speed, 0);

            yield return null;
        }
    }

    private void Initialization()
    {
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;

        listDotStack.Clear();

        int playingDot = GameManager.Instance.playingDot;
        float distanceBetweenPlayingDot = GameManager.Instance.distanceBetweenPlayingDot;

        // The wheel's rotation is reset before its world bounds are read, since a rotated renderer
        // reports different extents.
        DotRotator.Instance.rendererRotator.transform.rotation = Quaternion.identity;
        float extentsParentY = DotRotator.Instance.rendererRotator.bounds.extents.y;

        // Top dot sits one gap below the wheel's bottom, raised by 0.9: extents 1.0 and gap 0.5
        // give -0.6.
        float position = -(extentsParentY + distanceBetweenPlayingDot) + 0.9f;
        for (int i = 0; i < playingDot; i++)
        {
            GameObject dot = PoolManager.Instance.GetPooledObj("Dot", -1);

            dot.transform.position = new Vector3(0f, position, 0f);
            dot.transform.rotation = Quaternion.identity;
            dot.SetActive(true);

            listDotStack.Add(dot);
            dot.transform.SetParent(transform);

            // Each next dot is one gap lower, so index 0 stays the highest.
            position -= distanceBetweenPlayingDot;
        }
    }
}
