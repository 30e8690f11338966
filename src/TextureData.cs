using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI sprites by name. Sprites under Textures/CachedTextures (the posture icons in their sub
/// folders) are loaded together on first use; any other name is loaded from Textures/UITextures/.
/// Every sprite found is kept, so each name is loaded once.
/// </summary>
public static class TextureData
{
    private static Dictionary<string, Sprite> textures;

    public static Sprite GetTexture(string name)
    {
        if (textures == null)
        {
            textures = new Dictionary<string, Sprite>();
            foreach (Sprite cached in Resources.LoadAll<Sprite>(GlobalDefine.TexturePath.CACHED_TEXTURES))
            {
                textures[cached.name] = cached;
            }
        }

        Sprite sprite;
        // An entry whose sprite has been unloaded since is loaded again.
        if (!textures.TryGetValue(name, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(GlobalDefine.TexturePath.UI + name);
            if (sprite == null)
            {
                DebugTools.LogError("图片不存在 Name=>" + name);
                return null;
            }
            textures[name] = sprite;
        }
        return sprite;
    }
}
