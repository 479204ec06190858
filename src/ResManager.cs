using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the game's PNG art from StreamingAssets (paths relative to it, with the extension) into
/// textures and sprites, and hands them to a callback. A missing file is logged and its callback
/// is not called.
/// </summary>
public class ResManager
{
    private static ResManager s_instance;

    public static ResManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new ResManager();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Sprites loaded with cache set, by path.
    /// </summary>
    private readonly Dictionary<string, Sprite> m_spriteCache = new Dictionary<string, Sprite>();

    private ResManager()
    {
    }

    /// <summary>
    /// Loads path as a sprite with the given pivot (the centre by default) and calls onLoaded with
    /// it. With cache the sprite is kept and handed out again for later loads of the same path.
    /// When the file is missing onLoaded is not called; onFailed, if given, gets the path.
    /// </summary>
    public void LoadSpriteFromStreamingAsset(string path, Action<Sprite> onLoaded, Vector2? pivot = null, bool cache = false, Action<string> onFailed = null)
    {
        Sprite sprite;
        if (cache && m_spriteCache.TryGetValue(path, out sprite) && sprite != null)
        {
            if (onLoaded != null)
            {
                onLoaded(sprite);
            }
            return;
        }
        Texture2D tex = ReadTexture(path);
        if (tex == null)
        {
            if (onFailed != null)
            {
                onFailed(path);
            }
            return;
        }
        Vector2 spritePivot = pivot.HasValue ? pivot.Value : new Vector2(0.5f, 0.5f);
        sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), spritePivot);
        sprite.name = tex.name;
        if (cache)
        {
            m_spriteCache[path] = sprite;
        }
        if (onLoaded != null)
        {
            onLoaded(sprite);
        }
    }

    /// <summary>
    /// Loads path as a texture and calls onLoaded with it; a missing file is only logged.
    /// </summary>
    public void LoadTexture2DFromStreamingAsset(string path, Action<Texture2D> onLoaded)
    {
        Texture2D tex = ReadTexture(path);
        if (tex != null && onLoaded != null)
        {
            onLoaded(tex);
        }
    }

    private Texture2D ReadTexture(string path)
    {
        string fullPath = Path.Combine(Application.streamingAssetsPath, path);
        if (!File.Exists(fullPath))
        {
            Debug.Log("ResManager: file not found " + fullPath);
            return null;
        }
        byte[] bytes = File.ReadAllBytes(fullPath);
        Texture2D tex = new Texture2D(2, 2);
        if (!tex.LoadImage(bytes))
        {
            Debug.Log("ResManager: not an image " + fullPath);
            return null;
        }
        tex.name = Path.GetFileNameWithoutExtension(path);
        return tex;
    }
}
