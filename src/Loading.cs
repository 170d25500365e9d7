using UnityEngine;

public class Loading : MonoBehaviour
{
    public static Loading instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadLevel(string scene, bool fade)
    {
        Application.LoadLevel(scene);
    }

    /// <summary>
    /// Loads the scene behind the black screen that Main.FadeInBlack left.
    /// </summary>
    public void PreFadeIn(string scene)
    {
        Application.LoadLevel(scene);
    }
}
