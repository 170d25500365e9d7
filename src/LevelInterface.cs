/*
 * Publishes the most recently woken level interface through its static instance.
 */
using UnityEngine;

public class LevelInterface : MonoBehaviour
{
    public static LevelInterface instance;
    public tk2dCamera CameraInterface;
    public int EvertythingMask = -1;

    void Awake()
    {
        instance = this;
    }
}
