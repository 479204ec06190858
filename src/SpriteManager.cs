using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named UI sprites (liquid colours, task icons...) loaded once from Resources and kept for later
/// look-ups.
/// </summary>
public static class SpriteManager
{
    private const string SPRITE_PATH = "BHUG4007/Sprites/";

    private static readonly Dictionary<string, Sprite> s_sprites = new Dictionary<string, Sprite>();

    public static Sprite GetSprite(string name)
    {
        Sprite sprite;
        // A destroyed sprite compares equal to null, so it is loaded again.
        if (s_sprites.TryGetValue(name, out sprite) && sprite != null)
        {
            return sprite;
        }
        sprite = Resources.Load<Sprite>(SPRITE_PATH + name);
        if (sprite == null)
        {
            Debug.Log("SpriteManager: no sprite named " + name);
            return null;
        }
        sprite.name = name;
        s_sprites[name] = sprite;
        return sprite;
    }
}
