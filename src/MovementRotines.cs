using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The movements that one level's wheel repeats.
/// </summary>
[Serializable]
public class Rotine
{
    public List<Movement> movements;
}

/// <summary>
/// Singleton that turns each routine into an endless wheel sequence: routine 0 is level 1's, and
/// levels past the list reuse the last one.
/// </summary>
public class MovementRotines : MonoBehaviour
{
    public List<Rotine> rotines;
    public static MovementRotines instance;
    private List<Sequence> animations = new List<Sequence>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Kills the sequences of the previous wheel and builds a paused one per routine for this wheel.
    /// </summary>
    public void initAnimations(Transform wheel)
    {
        foreach (var anim in animations)
        {
            anim.Kill();
        }
        animations.Clear();
        foreach (var rotine in rotines)
        {
            Sequence s = DOTween.Sequence();
            foreach (var movement in rotine.movements)
            {
                s.AppendInterval(movement.delay);
                s.Append(wheel.DORotate(new Vector3(0, 0, movement.amount), movement.duration).SetRelative());
            }
            s.SetLoops(-1);
            s.Pause();
            animations.Add(s);
        }
    }

    public Sequence getAnimation(int level)
    {
        return animations[Math.Min(level, animations.Count) - 1];
    }
}
