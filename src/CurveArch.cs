using System.Collections;
using UnityEngine;

public class CurveArch : MonoBehaviour
{
    public static CurveArch Instance;

    void Awake()
    {
        Instance = this;
    }

    // The arch under the disc swells for a moment when an arrow is shot.
    public void CurveArchLineEffect()
    {
        StopAllCoroutines();
        StartCoroutine(CoroutineCurveArchLineEffect());
    }

    IEnumerator CoroutineCurveArchLineEffect()
    {
        transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        for (float t = 0; t < 0.2f; t += Time.deltaTime)
            yield return null;
        transform.localScale = Vector3.one;
    }
}
