/*
 * Builds lists of points for coin and diamond fly animations along Bezier curves. The two
 * random-path methods flatten their endpoints to z = 0. They place a control point near the
 * midpoint, offset by a random amount scaled to half the start-to-end distance, and sample a
 * quadratic curve with a random divisor, so each call gives a different arc. CustomMovePath
 * instead samples a cubic curve through four given points. Vector3.Lerp clamps t to [0, 1], so
 * once the sample index passes the divisor, the remaining points sit at one end of the curve.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetMovePath
{
    public static List<Vector3> GetCoinsMovePath(Vector3 startPos, Vector3 endPos, ParticleMoveType type = ParticleMoveType.LeftUp)
    {
        Vector3 startPoint = new Vector3(startPos.x, startPos.y);
        Vector3 endPoint = new Vector3(endPos.x, endPos.y);
        // Half the distance sets the offset scale: with start (0,0) and end (4,0), distance is 2
        // and the midpoint is (2,0).
        float distance = Vector3.Distance(startPoint, endPoint) / 2;
        float pointX = (startPoint.x + endPoint.x) / 2;
        float pointY = (startPoint.y + endPoint.y) / 2;

        float controlPointX = 0;
        float controlPointY = 0;

        switch (type)
        {
            case ParticleMoveType.LeftUp:
                // LeftUp puts the control point left of and above the midpoint; in the example, x
                // lands between 0 and 1.5 and y between 0.5 and 2.
                controlPointX = pointX + Random.Range(-distance, -distance / 4);
                controlPointY = pointY + Random.Range(distance, distance / 4);
                break;
            case ParticleMoveType.Circle:
                // Circle keeps the control point inside a box of half-width distance/2 around the
                // midpoint, so the arc may bend either way.
                controlPointX = pointX + Random.Range(-distance / 2, distance / 2);
                controlPointY = pointY + Random.Range(-distance / 2, distance / 2);
                break;
            default:
                controlPointX = pointX + Random.Range(-distance, -distance / 4);
                controlPointY = pointY + Random.Range(distance, distance / 4);
                break;
        }
        Vector2 controlPoint = new Vector2(controlPointX, controlPointY);

        List<Vector3> movePath = new List<Vector3>();
        // The divisor is the sample index at which t reaches 1; it lies between 25 and 50, so only
        // that many of the 100 points move.
        float timeDivision = Random.Range(25f, 50f);
        for (int i = 0; i < 100; i++)
        {
            // The nested Lerps are the de Casteljau form of the quadratic Bezier. With divisor 40,
            // i = 20 gives t = 0.5 and the curve's midpoint, and every i from 40 up yields
            // endPoint.
            Vector3 t1 = Vector3.Lerp(startPoint, controlPoint, i / timeDivision);
            Vector3 t2 = Vector3.Lerp(controlPoint, endPoint, i / timeDivision);
            Vector3 lerpPoint = Vector3.Lerp(t1, t2, i / timeDivision);
            movePath.Add(lerpPoint);
        }

        for (int i = 1; i < movePath.Count; i++)
        {
            // Lerp with t = 1 returns its second argument, so this moves every point one slot
            // earlier: the list loses its first sample and ends with the last sample twice.
            movePath[i - 1] = Vector3.Lerp(movePath[i - 1], movePath[i],1f);
        }
        return movePath;
    }
    /// <summary>
    /// Same setup as the coin path, except that LeftUp can swing the control point up to three
    /// half-distances to the left.
    /// </summary>
    public static List<Vector3> GetDiamondsMovePath(Vector3 startPos, Vector3 endPos, ParticleMoveType type = ParticleMoveType.LeftUp)
    {
        Vector3 startPoint = new Vector3(startPos.x, startPos.y);
        Vector3 endPoint = new Vector3(endPos.x, endPos.y);
        float distance = Vector3.Distance(startPoint, endPoint) / 2;
        float pointX = (startPoint.x + endPoint.x) / 2;
        float pointY = (startPoint.y + endPoint.y) / 2;

        float controlPointX = 0;
        float controlPointY = 0;

        switch (type)
        {
            case ParticleMoveType.LeftUp:
                controlPointX = pointX + Random.Range(-3 * distance, -3 * distance / 4);
                controlPointY = pointY + Random.Range(distance, distance / 4);
                break;
            case ParticleMoveType.Circle:
                controlPointX = pointX + Random.Range(-distance / 2, distance / 2);
                controlPointY = pointY + Random.Range(-distance / 2, distance / 2);
                break;
            default:
                controlPointX = pointX + Random.Range(-distance, -distance / 4);
                controlPointY = pointY + Random.Range(distance, distance / 4);
                break;
        }
        Vector2 controlPoint = new Vector2(controlPointX, controlPointY);

        List<Vector3> movePath = new List<Vector3>();
        float timeDivision = Random.Range(25f, 50f);
        // Counts down with s = i / divisor; the three Lerps expand to the quadratic Bezier from
        // startPoint to endPoint evaluated at 1 - s. The first points, where s is clamped to 1,
        // rest at startPoint, and the last, at i = 1, stops just short of endPoint at s =
        // 1/divisor.
        for (int i = 100; i > 0; i--)
        {
            Vector3 t1 = Vector3.Lerp(controlPoint, startPoint, i / timeDivision);
            Vector3 t2 = Vector3.Lerp(endPoint, controlPoint, i / timeDivision);
            Vector3 lerpPoint = Vector3.Lerp(t2, t1, i / timeDivision);
            movePath.Add(lerpPoint);
        }
        for (int i = movePath.Count; i == 0; i--)
        {
            movePath[i-1] = Vector3.Lerp(movePath[i],movePath[i-1], 100);
        }
        
        return movePath;
    }
    /// <summary>
    /// Samples the cubic Bezier of the four points at t = i/100; because Lerp clamps t, points for
    /// i = 100 to 299 all equal endPoint, giving 100 moving samples followed by 200 at rest.
    /// </summary>
    public static List<Vector3> CustomMovePath(Vector3 startPoint, Vector3 centrePointOne,Vector3 centrePointTwo,Vector3 endPoint)
    {
        List<Vector3> movePoints = new List<Vector3>();
        movePoints.Add(startPoint);
        movePoints.Add(centrePointOne);
        movePoints.Add(centrePointTwo);
        movePoints.Add(endPoint);

        List<Vector3> movePath = new List<Vector3>();
        for (int i = 0; i < 300; i++)
        {
            Vector3 t1 = Vector3.Lerp(movePoints[0], movePoints[1], i / 100.0f);
            Vector3 t2 = Vector3.Lerp(movePoints[1], movePoints[2], i / 100.0f);
            Vector3 t3 = Vector3.Lerp(movePoints[2], movePoints[3], i/100.0f);

            Vector3 t4 = Vector3.Lerp(t1, t2, i / 100.0f);
            Vector3 t5 = Vector3.Lerp(t2, t3, i / 100.0f);
            Vector3 lerpPoint = Vector3.Lerp(t4, t5, i / 100.0f);
            movePath.Add(lerpPoint);
        }
        return movePath;
    }
}
