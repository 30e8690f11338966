using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class UFTextTools
{
    public UFTextTools()
    {
    }
    #region Text
    public static bool ContainChinese(string input)
    {
        string regex = "[\u4e00-\u9fbb]";
        return Regex.IsMatch(input, regex);
    }
    /// <summary>
    /// 结果如：$36,999,198
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static string GetCurrencyFormat(int number)
    {
        return "$"+number.ToString("N0");
    }
    /// <summary>
    /// 结果如：36,999,198
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static string GetCurrencyFormatWithoutSymbol(int number)
    {
        return number.ToString("N0");
    }
    /// <summary>
    /// 结果如：02:00:42
    /// </summary>
    /// <param name="seconds">秒数</param>
    /// <returns></returns>
    public static string GetTimeFormat(float seconds)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(seconds);
        return timeSpan.Hours.ToString("D2") + ":" + timeSpan.Minutes.ToString("D2") + ":" + timeSpan.Seconds.ToString("D2");
    }
    /// <summary>
    /// 根据间隔符号获取数字字符串
    /// </summary>
    /// <param name="content"></param>
    /// <param name="splitChar"></param>
    /// <returns></returns>
    public static int[] GetIntArrayFromString(string content, char splitChar)
    {
        string[] string_num = content.Split(splitChar);
        int[] result = new int[string_num.Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = int.Parse(string_num[i]);
        }
        return result;
    }
    /// <summary>
    /// 根据间隔符号获取浮点字符串
    /// </summary>
    /// <param name="content"></param>
    /// <param name="splitChar"></param>
    /// <returns></returns>
    public static float[] GetFloatArrayFromString(string content, char splitChar)
    {
        string[] string_num = content.Split(splitChar);
        float[] result = new float[string_num.Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = float.Parse(string_num[i]);
        }
        return result;
    }
    /// <summary>
    /// 是否包含非法字符,TMP字V字有问题
    /// </summary>
    /// <param name="content"></param>
    /// <param name="ch"></param>
    /// <returns></returns>
    public static bool ContainsIllegalChar(string content, out char ch)
    {
        char[] chars = content.ToLower().ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            int ascii = System.Convert.ToInt32(chars[i]);
            if (IsChineseLetter(ascii))
            {
                continue;
            }
            if (!((ascii >= 48 && ascii <= 57) || (ascii >= 97 && ascii <= 122) || (ascii >= 65 && ascii <= 90) || ascii == 45))
            {
                ch = chars[i];
                return true;
            }
        }
        ch = ' ';
        return false;
    }
    public static bool IsChineseLetter(int code)
    {
        int chfrom = Convert.ToInt32("4e00", 16);    //range from 0x4e00 ~ 0x9fff
        int chend = Convert.ToInt32("9fff", 16);
        if (code >= chfrom && code <= chend)
        {
            return true;
        }

        return false;

    }
    #endregion

}
public class UFProfiler
{
    private static Dictionary<string, float> dic_tasks = new Dictionary<string, float>();
    public UFProfiler()
    {
    }
    public static void StartTask(string taskName)
    {
        if (!dic_tasks.ContainsKey(taskName))
        {
            dic_tasks.Add(taskName, Time.realtimeSinceStartup);
        }
        else
        {
            dic_tasks[taskName] = Time.realtimeSinceStartup;
        }
    }
    public static void EndTask(string taskName)
    {
        if (dic_tasks.ContainsKey(taskName))
        {
            float duration = Time.realtimeSinceStartup - dic_tasks[taskName];
            DebugTools.Log("Profiler", taskName + " - " + duration);
            dic_tasks.Remove(taskName);
        }
    }

}
/// <summary>
/// 设备类型，由UFUnityTools.GetDeviceType按屏幕宽高比判断
/// </summary>
public enum IPhoneDeviceType
{
    IPad,
    IPhone,
    IPhoneX,
}
public class UFUnityTools
{
    #region UI
    public static float ClampAngleIn180(float angle)
    {
        while (angle > 180)
        {
            angle -= 360;
        }
        while (angle < -180)
        {
            angle += 360;
        }
        return angle;
    }
    public static Vector3 ScreenToUIPosition(Vector3 screenPosition)
    {
        Vector2 ui_size = UFSingleton<UFUIManager>.Instance.GetCanvasSize();
        return new Vector3(ui_size.x * (screenPosition.x / Screen.width) - ui_size.x / 2, ui_size.y * (screenPosition.y / Screen.height) - ui_size.y / 2, 0);
    }
    #endregion
    #region Geometry
    /// <summary>
    /// 获取Cube所有角落点位
    /// </summary>
    /// <param name="size"></param>
    /// <returns></returns>
    public static Vector3[] GetCubePoints(Vector3 center, Vector3 size)
    {
        Vector3[] result = new Vector3[8];
        result[0] = center + new Vector3(-size.x / 2, size.y / 2, size.z / 2);
        result[1] = center + new Vector3(size.x / 2, size.y / 2, size.z / 2);
        result[2] = center + new Vector3(size.x / 2, size.y / 2, -size.z / 2);
        result[3] = center + new Vector3(-size.x / 2, size.y / 2, -size.z / 2);
        result[4] = center + new Vector3(-size.x / 2, -size.y / 2, size.z / 2);
        result[5] = center + new Vector3(size.x / 2, -size.y / 2, size.z / 2);
        result[6] = center + new Vector3(size.x / 2, -size.y / 2, -size.z / 2);
        result[7] = center + new Vector3(-size.x / 2, -size.y / 2, -size.z / 2);
        return result;
    }
    /// <summary>
    /// 获取正交相机视包四个角落点位
    /// </summary>
    /// <param name="camera"></param>
    /// <returns></returns>
    public static Vector2[] GetOrthCameraViewPoints(Camera camera) 
    {
        float height = camera.orthographicSize;
        float width = (float)Screen.width / Screen.height * height;
        Vector2[] result = new Vector2[4];//左上开始顺时针
        result[0] = new Vector2(-width, height);
        result[1] = new Vector2(width, height);
        result[2] = new Vector2(width, -height);
        result[3] = new Vector2(-width, -height);

        return result;
    }
    #endregion
    #region GameObject
    public static GameObject FindHiddenGameObject(string explicitPath, string hiddenPath)
    {
        try
        {
            return GameObject.Find(explicitPath).transform.Find(hiddenPath).gameObject;
        }
        catch
        {
            return null;
        }
    }
    public static Transform FindHiddenTransform(string explicitPath, string hiddenPath)
    {
        try
        {
            return GameObject.Find(explicitPath).transform.Find(hiddenPath);
        }
        catch
        {
            return null;
        }
    }
    /// <summary>
    /// 设置父物体，重设状态
    /// </summary>
    /// <param name="currentTran"></param>
    /// <param name="parentTran"></param>
    public static void SetParent(Transform currentTran, Transform parentTran)
    {
        currentTran.SetParent(parentTran);
        currentTran.localPosition = Vector3.zero;
        currentTran.localScale = Vector3.one;
    }
    /// <summary>
    /// 移除transform下所有物体
    /// </summary>
    /// <param name="parent"></param>
    public static void DestroyAllChildObject(Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject.Destroy(parent.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 做此物体下所有直系子物体的激活状态
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="state"></param>
    public static void SetChildObjectState(Transform parent, bool state)
    {
        if (parent == null)
        {
            return;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActive(state);
        }
    }
    /// <summary>
    /// 根据轴和角度获取对应Quaternion
    /// </summary>
    /// <param name="axis"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static Quaternion GetQuaternionByAxisAndAngle(Vector3 axis, float angle)
    {
        angle /= 2;
        return new Quaternion(axis.x * Mathf.Sin(Mathf.Deg2Rad * angle), axis.y * Mathf.Sin(Mathf.Deg2Rad * angle), axis.z * Mathf.Sin(Mathf.Deg2Rad * angle), Mathf.Cos(Mathf.Deg2Rad * angle));
    }
    #endregion
    #region File

    public static void GenerateTextFile(string content, string fileSavePath)
    {
        FileStream fileStream = new FileStream(fileSavePath, FileMode.Create);
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(content);
        fileStream.Write(bytes, 0, bytes.Length);
        fileStream.Close();
    }
    /// <summary>
    /// 文件操作需要权限
    /// </summary>
    /// <param name="content"></param>
    /// <param name="fileSavePath"></param>
    public static void GenerateTextFile(string content, string fileSavePath, string fileName, bool autoOpen = false)
    {
        Debug.Log(content);
        if (string.IsNullOrEmpty(fileSavePath))
        {
            fileSavePath = "/Users/mivadex/Documents/Texts";
        }
        if (string.IsNullOrEmpty(fileName))
        {
            fileName = "text.txt";
        }
        CheckPath(fileSavePath);
        string path = fileSavePath + "/" + fileName;
        FileStream fileStream = new FileStream(path, FileMode.Create);
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(content);
        fileStream.Write(bytes, 0, bytes.Length);
        fileStream.Close();
        if (autoOpen)
        {
            System.Diagnostics.Process.Start(path);
        }
    }
    private static void CheckPath(string filePath) 
    {
        if (!File.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }
    }
    #endregion
    #region OTHER
    public static bool DevicePortrait()
    {
        return Screen.width < Screen.height;
    }
    /// <summary>
    /// 一般布局根据手机宽高比调整，按比例选择
    /// </summary>
    /// <param name="iPadValue">iPad横纵比，用于非刘海屏</param>
    /// <param name="iPhoneXValue">iPhoneX横纵比，用于刘海屏</param>
    /// <returns></returns>
    public static float GetScreenCorrectValue(float iPadValue, float iPhoneXValue)
    {
        float height = Screen.height > Screen.width ? Screen.height : Screen.width;//高度长值
        float width = Screen.height > Screen.width ? Screen.width : Screen.height;

        float heightWidthRate = height / width;//当前竖屏比1.333 iphonex大致2.165
        return iPadValue + (iPhoneXValue - iPadValue) * ((heightWidthRate - 1.333f) / 0.832f);
    }
    /// <summary>
    /// 根据屏幕宽高比获取设备类型
    /// </summary>
    /// <returns></returns>
    public static IPhoneDeviceType GetDeviceType()
    {
        float height = Screen.height > Screen.width ? Screen.height : Screen.width;//高度长值
        float width = Screen.height > Screen.width ? Screen.width : Screen.height;

        float heightWidthRate = height / width;//当前竖屏比1.333 iphonex大致2.16
        IPhoneDeviceType type;
        if (heightWidthRate < 1.34f)
        {
            type = IPhoneDeviceType.IPad;
        }else if (heightWidthRate < 2.1f)
        {
            type = IPhoneDeviceType.IPhone;
        }
        else
        {
            type = IPhoneDeviceType.IPhoneX;
        }
        return type;
    }

    /// <summary>
    /// 获取Streaming路径
    /// </summary>
    /// <returns></returns>
    public static string GetStreamingDataPath()
    {
        string result = string.Empty;
#if UNITY_ANDROID
        result = "jar:file://" + Application.dataPath + "!/assets";
#elif UNITY_IOS
            result = Application.streamingAssetsPath + "/Raw/";
#endif
        return result;
    }
    #endregion
    #region 时间
    /// <summary>
    /// 是不是下周
    /// </summary>
    /// <returns></returns>
    public static bool IsNextWeek()
    {
        DateTime now = DateTime.Now;
        DateTime yesterday = DateTime.Now.AddDays(-1);
        DateTime weekStart = now.AddDays(-(int)(now.DayOfWeek)).Date;
        DateTime yesterdayWeekStart = yesterday.AddDays(-(int)(yesterday.DayOfWeek)).Date;

        return weekStart != yesterdayWeekStart;
    }

#endregion
}
