/*
 * Serializable data-only record: two ints, c0 and c1, plus float amount.
 */
using System;

[Serializable]
public class tk2dFontKerning
{
    public int c0;
    public int c1;
    public float amount;
}
