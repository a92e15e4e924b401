using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skins panel: buys a random locked hammer skin and selects an unlocked one.
/// </summary>
public class SkinsInterface : MonoBehaviour
{
    public static int skinPrice = 100;

    public void buy()
    {
        var game = GameController.instance;
        List<int> locked = new List<int>();
        foreach (var skin in game.getUnlockedSkins())
        {
            if (!skin.Value)
                locked.Add(skin.Key);
        }
        if (game.getCurrentGold() >= skinPrice && locked.Count > 0)
        {
            game.changeGold(-skinPrice);
            game.unlockSkin(locked[Random.Range(0, locked.Count)]);
        }
    }

    public void select(int i)
    {
        if (GameController.instance.getUnlockedSkins()[i])
            GameController.instance.selectSkin(i);
    }
}
