/*
 * Handles the hammer's physical contacts during a swing. Touching the wheel while nails remain
 * ends the run, and touching a hittable nail either ends it for an off-centre strike or scores the
 * hit. A scored hit applies the nail's gold, reverse, faster or slower bonus through
 * GameController, drives the nail down and turns off the hammer collider, so one swing scores at
 * most one nail. It then calls onNailHit.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using System;
using UnityEngine;

public class Hammer : MonoBehaviour
{
    public GameObject feedbackCircle;

    public GameObject fadeTextPrefab;

    void Start()
    {
        // A solid collider makes OnCollisionEnter2D fire; GameController enables it only during
        // swings.
        GetComponentInChildren<CircleCollider2D>().isTrigger = false;
    }

    void Update()
    {

    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        // Matched by object name; createWheel names each wheel instance "Wheel".
        if (col.collider.name == "Wheel")
        {
            if (!GameController.instance.isLastNail())
            {

                 GameObject circle = Instantiate(feedbackCircle, transform.GetChild(0).position, new Quaternion());

                circle.transform.DOScale(new Vector3(3,3,3), 0.3f).OnComplete(() =>
                {
                    Destroy(circle);
                });
                SoundMananger.instance.Play("Board");
                SoundMananger.instance.Play("ArrowWrong");
                GameController.instance.onDead();
                MMVibrationManager.Haptic(HapticTypes.Failure);

            }
        }
        else
        {
            GameObject nail = col.gameObject;
            Nail aNail = nail.GetComponent<Nail>();

            // Needs a Nail that can still be hit, a live player and no nail already scored in this
            // swing.
            if (aNail != null && aNail.canHit() && !GameController.instance.isDead && !GameController.instance.hitSomething)
            {
                MMVibrationManager.Haptic(HapticTypes.LightImpact);
                Vector2 centerPos = col.collider.bounds.center;

                int rot = 0;
                // The off-centre check is skipped only for the final hit of a double nail
                // (multi-hit with one hit left).
                if (!aNail.isMultihit || aNail.numHits!=1)
                {
                    // Example: wheel centre 30, nail centre x 30.5 gives an offset of 0.5 > 0.4,
                    // so the nail is knocked 30° askew and the run ends.
                    if (centerPos.x - GameController.instance.getCurrentCenterX() > 0.4f)
                    {
                        rot = 30;
                    }
                    if (centerPos.x - GameController.instance.getCurrentCenterX() < -0.4f)
                    {
                        rot = -30;
                    }
                if (rot != 0)
                    {
                        nail.transform.rotation = Quaternion.Euler(0, 0, rot);
                        nail.transform.position += Vector3.up * -0.5f;
                        SoundMananger.instance.Play("ArrowWrong");


                        GameObject circle = Instantiate(feedbackCircle, transform.GetChild(0).position, new Quaternion());

                        circle.transform.DOScale(new Vector3(3, 3, 3), 0.3f).OnComplete(() =>
                        {
                            Destroy(circle);
                        });
                        GameController.instance.onDead();
                        MMVibrationManager.Haptic(HapticTypes.Failure);


                        return;
                    }
                }

                if(aNail.isGold)
                {
                    SoundMananger.instance.Play("Coin");
                    // Integer Range excludes its max, hence +1: minGold 3 and maxGold 12 give 3 to
                    // 12.
                    int goldGiven = UnityEngine.Random.Range(GameController.instance.minGold,GameController.instance.maxGold+1);
                    GameController.instance.onGetGold(goldGiven);

                    GameObject fadeText = Instantiate(fadeTextPrefab, col.gameObject.transform.position, new Quaternion());

                    fadeText.GetComponent<TextMesh>().text = "+" + goldGiven;
                }

                // These flags are checked independently, though createWheel sets at most one per
                // nail.
                if(aNail.isReverse)
                {
                    SoundMananger.instance.Play("Reverse");

                    GameController.instance.onReverseHit();
                }
                if(aNail.isFaster)
                {
                    SoundMananger.instance.Play("Faster");

                    GameController.instance.onFasterHit();
                }
                if(aNail.isSlower)
                {
                    SoundMananger.instance.Play("Slower");

                    GameController.instance.onSlowerHit();
                }
                GetComponentInChildren<CircleCollider2D>().enabled = false;

                float pitch = 1.0f;

                // A higher pitch marks the last hit on a multi-hit nail or any hit on a thin nail.
                if (aNail.totalHits > 1 && aNail.numHits <= 1)
                    pitch = 1.4f;
                if(aNail.isThin)
                    pitch = 1.4f;
                SoundMananger.instance.Play("ArrowStack",pitch);
                aNail.onHit();
                // Sinks the nail by 1/totalHits units, e.g. 0.5 per hit on a two-hit nail.
                nail.transform.position += Vector3.up * -1/aNail.totalHits;

                // Called after onHit, so the delayed isLastNail check in onNailHit sees the nail's
                // updated state.
                GameController.instance.onNailHit();

                
            }
        }
    }
}
