/*
 * Static helpers for UI RectTransforms. They create sized Images, toggle or recolor the Images on
 * a parent's first children, compute corners and anchored positions by summing sizeDelta, scale,
 * pivot and anchoredPosition, and fit rects to the full canvas. GetScreenRect depends on
 * UIPositionToScreenPosition, which takes the canvas size from the UFUIManager singleton, so that
 * manager must exist before either is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.UI;

namespace UnityFramework.Tools
{
    public class UITools
    {
        /// <summary>
        /// 创建Image.
        /// </summary>
        public static Image CreateImage(Vector2 _size, Sprite _sprite, string _name = "")
        {
            // 名字
            if (_name == string.Empty)
                _name = _sprite.name;
            // 游戏对象
            GameObject _go = new GameObject(_name);
            // Image图片
            Image _image = _go.AddComponent<Image>();
            // When no name is passed, the GameObject takes the sprite's name, so a sprite is
            // needed in that case.
            _image.sprite = _sprite;
            // An Image brings a RectTransform with it, so this lookup finds one and sets the
            // requested size.
            _image.GetComponent<RectTransform>().sizeDelta = _size;
            return _image;
        }

        /// <summary>
        /// 设置子节点图片启用
        /// </summary>
        public static void SetChildImageState(Transform parent, bool state, int number = -1)
        {
            if (parent == null) { Debug.LogError("Transform is null"); return; }
            int amount = 0;
            // A number of -1 means all children. Any other value is used as the count as given, so
            // it must not exceed childCount, because GetChild is called for indices 0 to amount-1.
            if (number == -1)
            {
                amount = parent.childCount;
            }
            else
            {
                amount = number;
            }
            for (int i = 0; i < amount; i++)
            {
                Image image = parent.GetChild(i).GetComponent<Image>();
                // Children without an Image are skipped without error.
                if (image != null)
                    image.enabled = state;
            }
        }

        /// <summary>
        /// 设置子节点图片颜色
        /// </summary>
        public static void SetChildImageColor(Transform parent, Color color, int number = -1)
        {
            if (parent == null) { Debug.LogError("Transform is null"); return; }
            int amount = 0;
            if (number == -1)
            {
                amount = parent.childCount;
            }
            else
            {
                amount = number;
            }
            // The count rule is the same as in SetChildImageState: -1 covers every child, and any
            // other value must not exceed childCount.
            for (int i = 0; i < amount; i++)
            {
                Image image = parent.GetChild(i).GetComponent<Image>();
                if (image != null)
                    image.color = color;
            }
        }

        /// <summary>
        /// 获取一个Rect的4个顶点屏幕坐标
        /// </summary>
        public static Vector2[] GetRectVertexPosition(RectTransform rect)
        {
            // Corners are in the same space as anchoredPosition, in the order bottom-left,
            // top-left, top-right, bottom-right. For example, with size (100,50), pivot (0.5,0.5)
            // and anchoredPosition (10,20), corner 0 is (-40,-5) and corner 2 is (60,45).
            Vector2[] result = new Vector2[4];
            Vector2 size = new Vector2(rect.sizeDelta.x * rect.localScale.x, rect.sizeDelta.y * rect.localScale.y);
            Vector2 zero = rect.anchoredPosition + new Vector2(-rect.pivot.x * size.x, -rect.pivot.y * size.y);
            // When the scale is negative, the first corner moves by the signed size.
            zero += new Vector2(size.x < 0 ? size.x : 0, size.y < 0 ? size.y : 0);
            result[0] = zero;
            result[1] = zero + new Vector2(0, size.y);
            result[2] = zero + new Vector2(size.x, size.y);
            result[3] = zero + new Vector2(size.x, 0);
            return result;
        }

        /// <summary>
        /// 获取世界锚点坐标
        /// </summary>
        public static Vector2 GetWorldAnchorPosition(RectTransform rect)
        {
            if (rect == null) return Vector2.zero;
            Vector2 position = rect.anchoredPosition;
            Transform parent = rect.parent;
            // Adds each ancestor's anchoredPosition but stops before the topmost transform, so the
            // root's offset is left out. Every ancestor walked must have a RectTransform.
            while (parent != null && parent.parent != null)
            {
                position += parent.GetComponent<RectTransform>().anchoredPosition;
                parent = parent.parent;
            }
            return position;
        }

        /// <summary>
        /// Rect转屏幕坐标Rect
        /// </summary>
        public static Rect GetScreenRect(RectTransform rect)
        {
            Vector2 size = new Vector2(rect.sizeDelta.x * rect.localScale.x, rect.sizeDelta.y * rect.localScale.y);
            Vector2 zero = rect.anchoredPosition + new Vector2(-rect.pivot.x * size.x, -rect.pivot.y * size.y);
            zero += new Vector2(size.x < 0 ? size.x : 0, size.y < 0 ? size.y : 0);
            // The min corner is turned into a 0–1 fraction of the manager's canvas. Width and
            // height below are divided by the size of the nearest parent Canvas instead.
            zero = UIPositionToScreenPosition(zero);

            // 计算屏幕位置
            Canvas canvas = rect.GetComponentInParent<Canvas>();
            Vector2 canvasSize = canvas.GetComponent<RectTransform>().sizeDelta;
            // Width and height use the absolute scale, so mirroring does not give negative sizes.
            // For example, a width of 480 on a 1920-wide canvas gives 0.25.
            return new Rect(zero.x, zero.y, rect.rect.width * Mathf.Abs(rect.localScale.x) / canvasSize.x, rect.rect.height * Mathf.Abs(rect.localScale.y) / canvasSize.y);
        }

        /// <summary>
        /// UI坐标转换为屏幕比例坐标
        /// </summary>
        public static Vector2 UIPositionToScreenPosition(Vector2 uiPosition)
        {
            // Canvas尺寸
            Vector2 canvasSize = UFSingleton<UFUIManager>.Instance.GetCanvasSize();
            // 计算位置
            float x = (canvasSize.x / 2 + uiPosition.x) / canvasSize.x;
            // Maps centre-origin UI coordinates to canvas fractions. On a 1920x1080 canvas,
            // (-960,0) becomes (0,0.5) and (480,270) becomes (0.75,0.75).
            float y = (canvasSize.y / 2 + uiPosition.y) / canvasSize.y;
            Debug.Log(x);
            return new Vector2(x, y);
        }

        /// <summary>
        /// 设置transform在父窗体的中心
        /// </summary>
        public static void SetParent(Transform currentTran, Transform parentTran)
        {
            currentTran.SetParent(parentTran);
            // SetParent keeps the world position, so the local position and scale are reset
            // afterwards. This puts the child at the parent's pivot at unit scale.
            currentTran.localPosition = Vector3.zero;
            currentTran.localScale = Vector3.one;
        }
        
        /// <summary>
        /// 设置rect的大小为全屏
        /// </summary>
        public static void SetFullScreen(RectTransform rect, bool adjustIPhoneX = false, int adjustBanner = -1)
        {
            Vector2 offsetMax = Vector2.zero;
            Vector2 offsetMin = Vector2.zero;
            if (adjustIPhoneX)
            {
                // Portrait gives a 20 inset on x and 70 on y, and landscape swaps them. offsetMax
                // is negative so it pulls in the top and right, while offsetMin pushes in the
                // bottom and left.
                offsetMax = new Vector2(-(UFUnityTools.DevicePortrait() ? UFUIDefine.IPHONEX_OFFSET_VERTICAL : UFUIDefine.IPHONEX_OFFSET_HORIZONTAL), -(UFUnityTools.DevicePortrait() ? UFUIDefine.IPHONEX_OFFSET_HORIZONTAL : UFUIDefine.IPHONEX_OFFSET_VERTICAL));
                offsetMin = new Vector2(UFUnityTools.DevicePortrait() ? UFUIDefine.IPHONEX_OFFSET_VERTICAL : UFUIDefine.IPHONEX_OFFSET_HORIZONTAL, UFUnityTools.DevicePortrait() ? UFUIDefine.IPHONEX_OFFSET_HORIZONTAL : UFUIDefine.IPHONEX_OFFSET_VERTICAL);
            }

            if (adjustBanner != -1)
            {
                // Banner 0 reserves 60 units at the top and 1 reserves 60 at the bottom. Other
                // values add nothing.
                if (adjustBanner == 0)
                {
                    offsetMax += new Vector2(0, -60);
                }
                else if(adjustBanner == 1)
                {
                    offsetMin += new Vector2(0, 60);
                }
            }

            // Offsets make the rect fill its parent only when its anchors already span 0 to 1.
            rect.offsetMax = offsetMax;
            rect.offsetMin = offsetMin;
            rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, 0);
        }

        /// <summary>
        /// 拉伸至全屏(原长宽比大于屏幕长宽比会缩超出屏幕)
        /// </summary>
        public static void StretchToFullScreen(RectTransform rect)
        {
            // Canvas的大小
            Canvas canvas = rect.GetComponentInParent<Canvas>();
            if (canvas == null) { return; }
            Vector2 canvasSize = canvas.GetComponent<RectTransform>().sizeDelta;

            float scaleWidth = canvasSize.x / rect.sizeDelta.x;
            float scaleHeight = canvasSize.y / rect.sizeDelta.y;
            // Taking the larger ratio makes the rect cover the canvas. A 1000x1000 rect on
            // 1920x1080 scales by 1.92 to 1920x1920, overflowing vertically.
            float finalScale = scaleWidth > scaleHeight ? scaleWidth : scaleHeight;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x * finalScale, rect.sizeDelta.y * finalScale);
        }

        /// <summary>
        /// 扩展至全屏(原长宽比小于屏幕长宽比会超出屏幕)
        /// </summary>
        public static void ExpandToFullScreen(RectTransform rect)
        {
            // Canvas的大小
            Canvas canvas = rect.GetComponentInParent<Canvas>();
            if (canvas == null) { return; }
            Vector2 canvasSize = canvas.GetComponent<RectTransform>().sizeDelta;

            float scaleWidth = canvasSize.x / rect.sizeDelta.x;
            float scaleHeight = canvasSize.y / rect.sizeDelta.y;
            // Taking the smaller ratio keeps the whole rect inside the canvas. The same 1000x1000
            // rect scales by 1.08 to 1080x1080.
            float finalScale = scaleWidth < scaleHeight ? scaleWidth : scaleHeight;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x * finalScale, rect.sizeDelta.y * finalScale);
        }
    }
}
