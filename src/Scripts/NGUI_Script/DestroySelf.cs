/*
 * Waits WaitSecond, plays the optional tween forward, waits PlayWaitSecond, then destroys the
 * object; the defaults give six seconds in all.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public UIPlayTween PlayTween;
    public float WaitSecond = 3;
    public float PlayWaitSecond = 3;

    System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(WaitSecond);
        if (PlayTween != null)
        {
            PlayTween.enabled = true;
            PlayTween.Play(true);
        }
        yield return new WaitForSeconds(PlayWaitSecond);
        Destroy(gameObject);
    }
}
