/*
 * Spins a wheel image every frame with a speed that falls linearly from 1000 degrees per second to
 * zero over five seconds, then stops, or restarts the five-second cycle when looping is set.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LuckySpinButton : MonoBehaviour
{
    [SerializeField] protected Image wheel;
    private bool isStopped;
    private bool isLoop;
    private float duration = 5f;

    // Update is called once per frame
    private void Update()
    {
        if (isStopped)
        {
            return;
        }

        duration -= Time.deltaTime;

        if (duration <= 0 && !isStopped)
        {
            if (isLoop)
            {
                duration = 5f;
            }
            else
            {
                Stop();
            }
        }

        // Speed is duration times 200: with 2.5 seconds left the wheel turns 500 degrees per
        // second.
        SpinUpdate((duration * 200));
    }
    private void SpinUpdate(float speed)
    {
        // Zero or negative speed, reached at the end of a non-looping spin, leaves the wheel
        // still.
        if (speed <= 0)
        {
            return;
        }
        Vector3 eulerAngles = wheel.transform.rotation.eulerAngles;
        eulerAngles.z += speed * Time.deltaTime;

        if (eulerAngles.z > 360)
        {
            eulerAngles.z -= 360;
        }
        else if (eulerAngles.z < 360)
        {
            eulerAngles.z += 360;
        }

        wheel.transform.eulerAngles = eulerAngles;
    }

    public void Stop()
    {
        isStopped = true;
    }

    public void SetLoop(bool isLoop)
    {
        this.isLoop = isLoop;
    }
}
