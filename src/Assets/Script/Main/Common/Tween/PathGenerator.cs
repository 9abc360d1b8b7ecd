using System;
using System.Collections.Generic;

using System.Linq;
using UnityEngine;

public static class PathGenerator
{
    static Func<Vector3, Vector3> gl;

    /// <summary>
    /// Returns sens + 2 points: start and end exactly, plus sens points slerped around origin.
    /// Example: sens = 3 uses t = 0.25, 0.5 and 0.75. sens = 0 gives just start and end.
    /// </summary>
    public static Vector3[] GenSlerpPath(Vector3 start,Vector3 end,int sens,Vector3 origin = default(Vector3))
    {
        float unit = 1 / ((float)sens + 1 );
        Vector3[] path = new Vector3[sens + 2];
        path[0] = start;
        path[sens + 1] = end;

        // Slerp works on directions from origin, so both ends are taken relative to it and shifted
        // back afterwards.
        start -= origin;
        end -= origin;

        for (int i = 1;i <= sens;i++)
        {
            Vector3 p = Vector3.Slerp(start,end,(float)i * unit);
            path[i] = p + origin;
        }
            return path;
    }

    public static Vector2[] GenSlerpPath(Vector2 start, Vector2 end, int sens, Vector2 origin = default(Vector2))
    {
        float unit = 1 / ((float)sens + 1);
        Vector2[] path = new Vector2[sens + 2];
        path[0] = start;
        path[sens + 1] = end;

        start -= origin;
        end -= origin;

        for (int i = 1; i <= sens; i++)
        {
            // Runs through Vector3.Slerp with z = 0 and converts the result back to Vector2.
            Vector2 p = Vector3.Slerp(start, end, (float)i * unit);
            path[i] = p + origin;
        }
        return path;
    }

    /// <summary>
    /// Converts a Vector3 array into an array which also contains the start
    /// and end control points required by Catmull-Rom splines.
    /// </summary>
    /// <param name="path">
    /// A <see cref="Vector3[]"/>
    /// </param>
    /// <returns>
    /// A <see cref="Vector3[]"/>
    /// </returns>
    static Vector3[] PathControlPointGenerator(Vector3[] path)
  {
      Vector3[] suppliedPath;
      Vector3[] vector3s;

      //create and store path points:
      suppliedPath = path;

      //populate calculate path;
      int offset = 2;
      // Copies into a new array with room for one ghost point on each side, leaving the caller's
      // array untouched. Needs at least two points.
      vector3s = new Vector3[suppliedPath.Length + offset];
      Array.Copy(suppliedPath, 0, vector3s, 1, suppliedPath.Length);

      //populate start and end control points:
      vector3s[0] = vector3s[1] + (vector3s[1] - vector3s[2]);
      // The first ghost above mirrors the second point across the first, e.g. (0,0) and (1,0) give
      // (-1,0). This line does the same at the end.
      vector3s[vector3s.Length - 1] = vector3s[vector3s.Length - 2] + (vector3s[vector3s.Length - 2] - vector3s[vector3s.Length - 3]);

      //is this a closed, continuous loop? yes? well then so let's make a continuous Catmull-Rom spline!
      if (vector3s[1] == vector3s[vector3s.Length - 2])
      {
          // When the first and last points coincide, the ghosts take the points across the seam
          // (second-to-last and second real points), so the curve stays smooth through the closing
          // point.
          Vector3[] tmpLoopSpline = new Vector3[vector3s.Length];
          Array.Copy(vector3s, tmpLoopSpline, vector3s.Length);
          tmpLoopSpline[0] = tmpLoopSpline[tmpLoopSpline.Length - 3];
          tmpLoopSpline[tmpLoopSpline.Length - 1] = tmpLoopSpline[2];
          vector3s = new Vector3[tmpLoopSpline.Length];
          Array.Copy(tmpLoopSpline, vector3s, tmpLoopSpline.Length);
      }

      return (vector3s);
  }

    /// <summary>
    /// A single point comes back as a one-element copy, since the ghost-point step needs two
    /// points.
    /// </summary>
    public static List<Vector3> GetSmoothPoints(Vector3[] points,int smooth = 8)
    {
        if (points.Length == 1)
            return points.Select(x => x).ToList();
            points = PathControlPointGenerator(points);

        List<Vector3> vectorsSmooth = new List<Vector3>();

        // This count includes the two ghost points: 3 input points give 5 × 8 = 40 samples. t
        // starts at 1/SmoothAmount, so the first input point is not itself sampled, while t = 1
        // ends exactly on the last one.
        int SmoothAmount = points.Length * smooth;
        for (int pointInTimeOnCurve = 1; pointInTimeOnCurve <= SmoothAmount; pointInTimeOnCurve++)
        {
            float t = (float)pointInTimeOnCurve / (float)SmoothAmount;

            // interpolation is used for the non linear distribution of the points
            // by mainting the shape of the original points
            // thats why 4 points are needed to get the 1 point :)
            Vector3 newPoint = Interp(points, t);
            vectorsSmooth.Add(newPoint);
        }
        return vectorsSmooth;
    }

    /// <summary>
    /// Uniform Catmull-Rom over pts.Length − 3 sections. Each section uses four consecutive points
    /// and passes through the middle two.
    /// </summary>
    private static Vector3 Interp(Vector3[] pts, float t)
    {
        int numSections = pts.Length - 3;
        // The Min keeps t = 1 in the last section with u = 1 instead of indexing past the array
        // end. Example: 5 points give 2 sections, and t = 0.75 gives section 1 with u = 0.5.
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        return .5f * (
                   (-a + 3f * b - 3f * c + d) * (u * u * u)
                   + (2f * a - 5f * b + 4f * c - d) * (u * u)
                   + (-a + c) * u
                   + 2f * b
               );
    }
}
