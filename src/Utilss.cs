/*
 * Gives the unsigned angle between two vectors in degrees, from 0 to 180.
 */
using UnityEngine;

public static class Utilss
{
    public static float AngleBetweenVectors(Vector3 a, Vector3 b)
    {
        return Vector3.Angle(a, b);
    }
}
