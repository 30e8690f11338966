/*
 * Renders every posture prefab of every vehicle and character type, one at a time, and saves a
 * screenshot of each as a PNG icon under the project's Resources folder. Start loads the character
 * textures, sets the time scale to 0 and runs the coroutine. The coroutine swaps in each posture,
 * sets its look and rotation, waits for the frame to render, then calls SaveIconToLocal. That
 * method reads the screen, clears the four corners of a 256-pixel square to round them, and writes
 * the file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 用于在编辑器下自动生成姿态Icon
/// </summary>
public class GenPostureIcon : MonoBehaviour 
{
    /// <summary>
    /// Keyed by character type, then by sprite name; filled in Start and passed to SetAppearance
    /// for each posture.
    /// </summary>
    public static Dictionary<GlobalDefine.CharacterType, Dictionary<string, Sprite>> characterTextures;

    /// <summary>
    /// 图标大小
    /// </summary>
    private const int ICON_SIZE = 256;
    /// <summary>
    /// 平滑比例
    /// </summary>
    private const int SMOOTH_PIXEL = 50;

    private GameObject current;

    private void Start()
    {
        characterTextures = AssetsLoader.LoadCharacterTextures();
        // The waits in the coroutine use real time, so they still finish at time scale 0.
        Time.timeScale = 0;

        StartCoroutine(IEnum_GenPostureIcons());
    }
    IEnumerator IEnum_GenPostureIcons()
    {        
        // Length serves as the count of enum values, so the loop covers 0 to Length - 1.
        for(int i=0;i<(int)GlobalDefine.VehicleType.Length;i++)
        {
            GlobalDefine.VehicleType vehicleType = (GlobalDefine.VehicleType)i;
            // If no vehicle prefab exists at this path, the load yields null and the posture keeps
            // its default rotation.
            VehicleBase vehicle = Resources.Load<VehicleBase>("Prefabs/Vehicles/"+ vehicleType.ToString());
            for (int j=0;j<(int)GlobalDefine.CharacterType.Length;j++)
            {
                GlobalDefine.CharacterType characterType = (GlobalDefine.CharacterType)j;
                string path = "Prefabs/Vehicles/" + vehicleType.ToString()+"/"+ characterType.ToString();
                var allPostures = Resources.LoadAll<StickManPosture>(path);
                
                // Numbering restarts at 1 for each vehicle and character pair; it names the file
                // and selects the vehicle's posture transform.
                int index = 1;

                foreach (var posture in allPostures)
                {
                    // Destroy takes effect at the end of the frame, so the wait below lets the old
                    // posture vanish before the new one is captured.
                    if (current != null) Destroy(current);
                    yield return new WaitForSecondsRealtime(0.1f);
                    
                    current = Instantiate(posture.gameObject);
                    
                    //定义外观
                    current.GetComponent<StickManBase>().SetAppearance(characterTextures[characterType], 0);
                    //色彩纠正
                    var renders = current.GetComponentsInChildren<SpriteRenderer>();
                    foreach(var render in renders)
                    {
                        // Resets any tint to white so the icons show the sprites' own colours.
                        render.color = Color.white;
                    }
              
                    //姿态矫正
                    current.transform.position = Vector3.zero;
                    if (vehicle != null)
                    {
                        current.transform.eulerAngles = vehicle.GetPostureTran(characterType, index).eulerAngles;
                        Debug.Log(vehicle.GetPostureTran(characterType, index).eulerAngles);
                    }

                    // ReadPixels in SaveIconToLocal needs the finished frame; capturing earlier
                    // would read an incomplete image.
                    yield return new WaitForEndOfFrame();

                    SaveIconToLocal(vehicleType.ToString()+"/"+ characterType.ToString()+"/", vehicleType.ToString()+"_"+ characterType.ToString()+"_"+index);
                    index++;
                }
            }
        }
        yield break;
    }

    #region Tool

    /// <summary>
    /// Reads the whole screen, but only the corners of the bottom-left 256x256 square are rounded,
    /// so the icon is expected in that area.
    /// </summary>
    public static void SaveIconToLocal(string path, string _name)
    {
        //1.生成截图
        int x = Screen.width;
        int y = Screen.height;
        Texture2D screenShot = new Texture2D(x, y, TextureFormat.RGBA32, false);
        // Texture coordinates start at the bottom-left, so pixel (0,0) here is the screen's
        // bottom-left corner.
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

        //处理四角
        const int SIZE = ICON_SIZE;
        const int BASE_PIXEL_X = SMOOTH_PIXEL / 2;
        const int BASE_PIXEL_Y = SMOOTH_PIXEL / 2;
        Color CLEAR_COLOR = Color.clear;

        int x1 = 0;
        int y1 = 0;
        // Each corner is a 50x50 block treated as a circle of radius 25 centred in it. Only pixels
        // in the block's outer quadrant that lie outside the circle are cleared. For (0,0):
        // offsets (-25,-25), d = 1250 > 625, cleared. For (10,20): offsets (-15,-5), d = 250,
        // kept.
        for (int i = x1; i < x1 + SMOOTH_PIXEL; i++)
        {
            for (int j = y1; j < y1 + SMOOTH_PIXEL; j++)
            {
                float xPixel = i - x1 - BASE_PIXEL_X;
                float yPixel = j - y1 - BASE_PIXEL_Y;

                var d = Mathf.Pow(xPixel, 2) + Mathf.Pow(yPixel, 2);
                var R = Mathf.Pow(BASE_PIXEL_X, 2);
                if (d > R && xPixel < 0 && yPixel < 0)
                {
                    screenShot.SetPixel(i, j, CLEAR_COLOR);
                }
            }
        }

        // 256 - 50 = 206, so this block spans x 206..255 and clears only its right half (xPixel >
        // 0).
        int x2 = SIZE - SMOOTH_PIXEL;
        int y2 = 0;
        for (int i = x2; i < x2 + SMOOTH_PIXEL; i++)
        {
            for (int j = y2; j < y2 + SMOOTH_PIXEL; j++)
            {
                float xPixel = i - x2 - BASE_PIXEL_X;
                float yPixel = j - y2 - BASE_PIXEL_Y;

                var d = Mathf.Pow(xPixel, 2) + Mathf.Pow(yPixel, 2);
                var R = Mathf.Pow(BASE_PIXEL_X, 2);
                if (d > R && xPixel > 0 && yPixel < 0)
                {
                    screenShot.SetPixel(i, j, CLEAR_COLOR);
                }
            }
        }

        int x3 = 0;
        int y3 = SIZE - SMOOTH_PIXEL;
        for (int i = x3; i < x3 + SMOOTH_PIXEL; i++)
        {
            for (int j = y3; j < y3 + SMOOTH_PIXEL; j++)
            {
                float xPixel = i - x3 - BASE_PIXEL_X;
                float yPixel = j - y3 - BASE_PIXEL_Y;

                var d = Mathf.Pow(xPixel, 2) + Mathf.Pow(yPixel, 2);
                var R = Mathf.Pow(BASE_PIXEL_X, 2);
                if (d > R && xPixel < 0 && yPixel > 0)
                {
                    screenShot.SetPixel(i, j, CLEAR_COLOR);
                }
            }
        }

        int x4 = SIZE - SMOOTH_PIXEL;
        int y4 = SIZE - SMOOTH_PIXEL;
        for (int i = x4; i < x4 + SMOOTH_PIXEL; i++)
        {
            for (int j = y4; j < y4 + SMOOTH_PIXEL; j++)
            {
                float xPixel = i - x4 - BASE_PIXEL_X;
                float yPixel = j - y4 - BASE_PIXEL_Y;

                var d = Mathf.Pow(xPixel, 2) + Mathf.Pow(yPixel, 2);
                var R = Mathf.Pow(BASE_PIXEL_X, 2);
                if (d > R && xPixel > 0 && yPixel > 0)
                {
                    screenShot.SetPixel(i, j, CLEAR_COLOR);
                }
            }
        }

        // Commits the SetPixel changes to the texture.
        screenShot.Apply();

        //2.保存截图
        string localPath = Application.dataPath + "/GameAssets/Resources/Textures/CachedTextures/PostureIcons/"+path;

        #region 创建路径
        string _rootPath = localPath;
        if (!System.IO.Directory.Exists(_rootPath))
        {
            // Creates any missing parent folders of the nested path too.
            System.IO.Directory.CreateDirectory(_rootPath);
        }
        #endregion

        string fileName = _name;

        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);
        // The path already ends with "/", so the name is appended directly; an existing file with
        // the same name is overwritten.
        System.IO.File.WriteAllBytes(localPath + fileName + ".png", bytes);
    }

    #endregion
}
