/*
 * Holds an X and Z pair; ObjectsPools multiplies X by column index.
 */
using UnityEngine;

public struct Matrix  {

    public float X;
    public float Z;
    public Matrix(float x,float z)
    {
        X = x;
        Z = z;
    }

}
