/*
 * Keeps the first GameDataManager as a static singleton, destroying later copies, and exposes an
 * inspector-filled array of name and version records.
 */
using UnityEngine;
using System;

[Serializable]
public class GameData
{
    public string gameName;
    public string version = "1.0.0";
}

public class GameDataManager : MonoBehaviour
{

    public GameData[] data;
    public static GameDataManager instance;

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
}
