/*
 * Spins the object continuously about transform.forward at speed degrees per second until StopAnim
 * is called. It measures time with realtimeSinceStartup, so it keeps turning when the time scale
 * is zero.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour
{
    public float speed = -75;

    private float lastTime;

    private bool isCancled;

    private void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        if (isCancled)
            return;

        var deltaTime = Time.realtimeSinceStartup - lastTime;
        transform.Rotate(transform.forward * (deltaTime * speed));

        lastTime = Time.realtimeSinceStartup;
    }

    public void StopAnim()
    {
        // Nothing clears this flag, so stopping is permanent.
        isCancled = true;
    }
}
