/*
 * Loads every character's sprites from Resources, using a path ending in the character type's
 * name, and returns one map per type keyed by sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源加载
/// </summary>
public static class AssetsLoader
{
    /// <summary>
    /// 加载所有角色的外观图片，按角色类型分组，以图片名为键（与身体部位名一致）
    /// </summary>
    /// <returns></returns>
    public static Dictionary<GlobalDefine.CharacterType, Dictionary<string, Sprite>> LoadCharacterTextures()
    {
        var characterTextures = new Dictionary<GlobalDefine.CharacterType, Dictionary<string, Sprite>>();
        // Starts at 1 and stops before Length, so value 0 and the Length marker get no entry.
        for (int i = 1; i < (int)GlobalDefine.CharacterType.Length; i++)
        {
            GlobalDefine.CharacterType characterType = (GlobalDefine.CharacterType)i;
            Sprite[] sprites = Resources.LoadAll<Sprite>(GlobalDefine.TexturePath.CHARACTER_TEXTURE_PATH + characterType.ToString());

            var spriteDic = new Dictionary<string, Sprite>();
            foreach (var sprite in sprites)
            {
                // The indexer, unlike Add, lets a repeated sprite name keep the last one loaded
                // instead of throwing.
                spriteDic[sprite.name] = sprite;
            }
            characterTextures.Add(characterType, spriteDic);
        }
        return characterTextures;
    }
}
