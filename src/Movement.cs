/*
 * Inspector-editable step: an amount limited to ±360, with duration and delay.
 */
using UnityEngine;
using DG.Tweening;
using System;

[Serializable]
public class Movement
{
    [Range(-360, 360)]
    public int amount;
    public float duration, delay;
}
