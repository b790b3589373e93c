/*
 * Serializable data-only record; all fields are public, so Unity serialization stores each one.
 */
using System;
using UnityEngine;

[Serializable]
public class tk2dFontChar
{
    public Vector3 p0;
    public Vector3 p1;
    public Vector3 uv0;
    public Vector3 uv1;
    public bool flipped;
    public Vector2[] gradientUv;
    public float advance;
    public int channel;
}
