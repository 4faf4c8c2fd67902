using UnityEngine;

/// <summary>
/// Frames per second, measured over half-second windows of unscaled time so ad pauses do not zero it.
/// </summary>
public class fpsCounter : MonoBehaviour
{
    public float fps;

    private float elapsed;

    private int frames;

    void Update()
    {
        frames++;
        elapsed += Time.unscaledDeltaTime;
        if(elapsed >= 0.5f)
        {
            fps = frames / elapsed;
            frames = 0;
            elapsed = 0;
        }
    }
}
