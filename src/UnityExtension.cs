using UnityEngine;
using UnityEngine.UI;
using System;

public static class UnityExtension
{
    /// <summary>
    /// Whether has the specified string
    /// </summary>
    /// <param name="arr"></param>
    /// <param name="s"></param>
    /// <returns></returns>
    public static bool Contains(this string[] arr, string s)
    {
        foreach (var item in arr)
        {
            if (item == s)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Whether has the specified type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="arr"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static bool Contains<T>(this T[] arr, T t)
    {
        foreach (var item in arr)
        {
            if (Equals(item, t))
                return true;
        }
        return false;
    }
    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static Vector2 Rotate(this Vector2 vector, float angle)
    {
        Matrix R_Matrix = Matrix.RotationMatrix2D(angle);
        Matrix v_Matrix = new Matrix(new float[,]
        {
            { vector.x },
            { vector.y },    });
        Matrix res_Matrix = R_Matrix * v_Matrix;
        return new Vector2(res_Matrix[0, 0], res_Matrix[1, 0]);
    }
    /// <summary>
    /// 仅设置X值
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="x"></param>
    public static void SetPosX(this Transform transform, float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }
    /// <summary>
    /// 仅设置Y值
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="y"></param>
    public static void SetPosY(this Transform transform, float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }
    /// <summary>
    /// 仅设置Z值
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="z"></param>
    public static void SetPosZ(this Transform transform, float z)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, z);
    }
    /// <summary>
    /// 仅设置localX值
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="x"></param>
    public static void SetLocalPosX(this Transform transform, float x)
    {
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }
    /// <summary>
    /// 仅设置localY值
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="y"></param>
    public static void SetLocalPosY(this Transform transform, float y)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
    }
    /// <summary>
    /// 仅设置localZ值
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="z"></param>
    public static void SetLocalPosZ(this Transform transform, float z)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
    }
    /// <summary>
    /// 将Vector3 转换为 Vector2
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public static Vector2 ToVector2(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }
    /// <summary>
    /// 将Vector2 转换为 Vector3
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public static Vector3 ToVector3(this Vector2 vector)
    {
        return new Vector3(vector.x, vector.y, 0f);
    }
    /// <summary>
    /// 骨骼的世界坐标
    /// </summary>
    /// <param name="bone"></param>
    /// <returns></returns>
    public static Vector3 GetPosition(this Anima2D.Bone2D bone)
    {
        return bone.transform.position;
    }
    /// <summary>
    /// 骨骼的世界欧拉角
    /// </summary>
    /// <param name="bone"></param>
    /// <returns></returns>
    public static Vector3 GetEulerAngle(this Anima2D.Bone2D bone)
    {
        return bone.transform.eulerAngles;
    }
    /// <summary>
    /// 设置SpriteRenderer 透明度
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="alpha"></param>
    public static void SetAlpha(this SpriteRenderer sprite, float alpha)
    {
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Clamp01(alpha));
    }
    /// <summary>
    /// 保留n位小数
    /// </summary>
    /// <param name="f"></param>
    /// <param name="n">保留的小数个数</param>
    /// <returns></returns>
    public static float RoundTo(this float f, int n)
    {
        return (float)Math.Round(f, n);
    }
    /// <summary>
    /// 给Transform设置父节点并初始化位置，旋转和缩放
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="parent"></param>
    public static void SetParentAndInitial(this Transform tran, Transform parent)
    {
        tran.SetParent(parent);
        tran.localPosition = Vector3.zero;
        tran.localEulerAngles = Vector3.zero;
        tran.localScale = Vector3.one;
    }
    /// <summary>
    /// 递归查找子节点
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="childName"></param>
    /// <returns></returns>
    public static Transform FindChildRecursion(this Transform parent, string childName)
    {
        if (parent == null)
            return null;

        if (parent.name == childName)
            return parent;

        foreach (Transform child in parent)
        {
            var res = FindChildRecursion(child, childName);
            if (res != null)
                return res;
        }
        return null;
    }
    public static void Sort(this int[] array)
    {
        MathTools.Sort(array, 1);
    }
    /// <summary>
    /// 获取 RectTransform 四个顶点
    /// </summary>
    /// <param name="rect"></param>
    /// <returns></returns>
    public static Vector2[] GetPoints(this RectTransform rect)
    {
        Vector2[] points = new Vector2[4];

        Vector2 sizeDelta = rect.sizeDelta;
        Vector2 anchoredPos = rect.anchoredPosition;

        points[0] = anchoredPos + new Vector2(-sizeDelta.x / 2, sizeDelta.y / 2);
        points[1] = anchoredPos + new Vector2(sizeDelta.x / 2, sizeDelta.y / 2);
        points[2] = anchoredPos + new Vector2(sizeDelta.x / 2, -sizeDelta.y / 2);
        points[3] = anchoredPos + new Vector2(-sizeDelta.x / 2, -sizeDelta.y / 2);

        return points;
    }
    public static Vector2[] GetCanvasPoints(this UFUIManager uiManager)
    {
        Vector2[] points = new Vector2[4];

        Vector2 sizeDelta = uiManager.GetCanvasSize();
        Vector2 anchoredPos = Vector2.zero;

        points[0] = anchoredPos + new Vector2(-sizeDelta.x / 2, sizeDelta.y / 2);
        points[1] = anchoredPos + new Vector2(sizeDelta.x / 2, sizeDelta.y / 2);
        points[2] = anchoredPos + new Vector2(sizeDelta.x / 2, -sizeDelta.y / 2);
        points[3] = anchoredPos + new Vector2(-sizeDelta.x / 2, -sizeDelta.y / 2);

        return points;
    }

    /// <summary>
    /// 输出数组
    /// </summary>
    public static void LogInFormat<T>(this T[] array)
    {
        string str = string.Empty;
        for (int i = 0; i < array.Length; i++)
        {
            str += array[i].ToString() + " ";
        }
        Debug.Log(str);
    }
    /// <summary>
    /// 输出矩阵
    /// </summary>
    public static void LogInFormat<T>(this T[,] array)
    {
        string str = string.Empty;
        for (int row = 0; row < array.GetLength(0); row++)
        {
            for (int col = 0; col < array.GetLength(1); col++)
            {
                str += array[row, col].ToString() + " ";
            }
            str += "\n";
        }
        Debug.Log(str);
    }

    public static float GetClipLength(this Animator animator, string clip)
    {
        if (null == animator || string.IsNullOrEmpty(clip) || null == animator.runtimeAnimatorController)
        {
            return 0;
        }

        RuntimeAnimatorController ac = animator.runtimeAnimatorController;
        AnimationClip[] clips = ac.animationClips;
        if (null == clips || clips.Length <= 0)
        {
            return 0;
        }

        AnimationClip animationClip;
        for (int i = 0; i < clips.Length; i++)
        {
            animationClip = ac.animationClips[i];
            if (null != animationClip 
#if UNITY_ANDROID || (UNITY_IPHONE) 
                && animationClip.name == clip
#else
                && animationClip.name.Contains(clip)
#endif
                )
            {
                return animationClip.length;
            }
        }
        return 0;
    }
}
