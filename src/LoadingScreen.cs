using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public static RenderTexture Texture;

    /// <summary>
    /// Renders the camera into the texture that the loading screen shows.
    /// </summary>
    public static void CopyCameraToRenderTexture(Camera camera)
    {
        Texture = new RenderTexture(1920, 1080, 24);
        camera.targetTexture = Texture;
        camera.Render();
        camera.targetTexture = null;
    }
}
