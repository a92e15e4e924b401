using UnityEngine;

/// <summary>
/// One nail in a wheel slot. Its flags mark the special types; numHits counts the hits it still
/// needs before it is in.
/// </summary>
public class Nail : MonoBehaviour
{
    public bool isGold, isMultihit, isReverse, isFaster, isSlower, isThin;
    public int numHits = 1;
    public int totalHits = 1;

    public void setTotalHits(int hits)
    {
        totalHits = hits;
        numHits = hits;
    }

    public bool canHit()
    {
        return numHits > 0;
    }

    public void onHit()
    {
        numHits--;
    }

    public void changeSprite(Sprite sprite)
    {
        GetComponent<SpriteRenderer>().sprite = sprite;
    }
}
