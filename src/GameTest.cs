/*
 * Constant display switches for Spine characters and bone backgrounds; changing one needs a
 * rebuild.
 */
using UnityEngine;

public class GameTest
{
    public const bool MULTIPLE_SPINE = false;                            //多Spine关闭 联机用  大部分都是用这个
    public const bool USE_CHARACTER_BONE_BG = false;                      //角色独自背景控制
    public const bool SHOW_ALL_BONE_BG = true;                           //显示全部骨骼背景
}
