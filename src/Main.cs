/*
 * Holds the main object kept across scenes: Awake reads the save file, or the NewGame resource
 * when no save exists, Save writes it back as JSON, and the black overlay fades to opaque over
 * given seconds or to clear in 0.5 s, then runs an optional callback.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[Serializable]
public class MainConfig
{
    public bool CheatMode;
    public TMPro.TextMeshProUGUI BuildVersion;
}

[Serializable]
public class Player
{
    public SaveData SaveData;
}

/// <summary>
/// Kept across scenes: the player's save, the configuration, the black overlay and the shared dialogs.
/// </summary>
public class Main : MonoBehaviour
{
    public static Main main;
    public MainConfig MainConfig;
    public Player player;
    public Image BlackScreen;
    public Dialog formOptions, formQuitGame;

    void Awake()
    {
        main = this;
        DontDestroyOnLoad(gameObject);
        // player must already exist here; as a serializable field it gets an instance from the
        // serializer, and only its SaveData is replaced.
        player.SaveData = JsonUtility.FromJson<SaveData>(File.Exists(SavePath()) ? File.ReadAllText(SavePath()) : Resources.Load<TextAsset>("NewGame").text);
    }

    static string SavePath()
    {
        return Path.Combine(Application.persistentDataPath, "save.json");
    }

    public void Save()
    {
        File.WriteAllText(SavePath(), JsonUtility.ToJson(player.SaveData));
    }

    public void FadeOutBlack(Action callback)
    {
        FadeBlack(0, 0.5f, callback);
    }

    public void FadeInBlack(Action callback, float seconds)
    {
        FadeBlack(1, seconds, callback);
    }

    void FadeBlack(float alpha, float seconds, Action callback)
    {
        // The callback may be null and runs once the tween ends, e.g. after 0.5 s for
        // FadeOutBlack.
        DOTween.ToAlpha(() => BlackScreen.color, x => BlackScreen.color = x, alpha, seconds).OnComplete(() => callback?.Invoke());
    }
}
