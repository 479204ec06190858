using UnityEngine;

/// <summary>
/// World positions (through Camera.main) of the nine anchor points of the screen: centre, the
/// middle of each edge and the four corners.
/// </summary>
public static class Native2dScreenUtil
{
    public static Vector2 GetScreenCenter()
    {
        return ScreenToWorld(0.5f, 0.5f);
    }

    public static Vector2 GetScreenTopCenter()
    {
        return ScreenToWorld(0.5f, 1f);
    }

    public static Vector2 GetScreenBottomCenter()
    {
        return ScreenToWorld(0.5f, 0f);
    }

    public static Vector2 GetScreenMiddleLeft()
    {
        return ScreenToWorld(0f, 0.5f);
    }

    public static Vector2 GetScreenMiddleRight()
    {
        return ScreenToWorld(1f, 0.5f);
    }

    public static Vector2 GetScreenTopLeft()
    {
        return ScreenToWorld(0f, 1f);
    }

    public static Vector2 GetScreenTopRight()
    {
        return ScreenToWorld(1f, 1f);
    }

    public static Vector2 GetScreenBottomLeft()
    {
        return ScreenToWorld(0f, 0f);
    }

    public static Vector2 GetScreenBottomRight()
    {
        return ScreenToWorld(1f, 0f);
    }

    /// <summary>
    /// (u, v) are fractions of the screen size, (0, 0) being the bottom left corner.
    /// </summary>
    private static Vector2 ScreenToWorld(float u, float v)
    {
        Vector3 screenPos = new Vector3(Screen.width * u, Screen.height * v, 0f);
        return Camera.main.ScreenToWorldPoint(screenPos);
    }
}
