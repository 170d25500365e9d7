// Stand-in for 2D Toolkit (tk2d): a sprite that keeps the name of the sprite it shows, and a camera.
using UnityEngine;

public class tk2dSprite : Component
{
    public Color color = new Color(1, 1, 1, 1);
    public string spriteName;
    public void SetSprite(string name) => spriteName = name;
}

public class tk2dCamera : Component { public Camera ScreenCamera; }
