/// <summary>
/// A static Initialize entry point that takes a camera, a pixels-per-unit value defaulting to 100
/// and a pixel scale defaulting to 1.
/// </summary>
public class PixelArtCamera
{

    public static void Initialize(UnityEngine.Camera camera, int pixelsPerUnit = 100, int pixelScale = 1)
    {
    }
}
