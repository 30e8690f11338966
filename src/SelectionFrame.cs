/*
 * Draws a drag-selection frame in screen space. Pressing the left button puts the frame's top-left
 * pivot at the cursor, and while the button is held each Update sizes and mirrors the frame to
 * span from that point to the cursor. Because the visibility check runs before the input checks,
 * the frame appears and disappears one frame after the press or release.
 */
using UnityEngine;
using UnityEngine.UI;
public class SelectionFrame : MonoBehaviour
{

    public RectTransform selectionRect;
    bool isSelecting;
    bool isSelected;
    Vector3 startPos;
    void Start()
    {
        //把锚点设置在左上角
        selectionRect.pivot = new Vector2(0, 1);
    }

    void Update()
    {
        //控制选择框的显示状态
        if (selectionRect.gameObject.activeSelf != isSelecting)
        {
            selectionRect.gameObject.SetActive(isSelecting);
        }
        if (Input.GetMouseButtonDown(0))
        {
            //单击左键后清空状态量//指示程序进入选择框绘制状态
            isSelected = false;
            isSelecting = true;

            //记录开始绘制选择框的位置
            startPos = Input.mousePosition;
            selectionRect.position = startPos;//把鼠标当前位置赋值给选框
        }
        if (Input.GetMouseButtonUp(0))
        {
            //松开左键后结束绘制
            isSelecting = false;
        } 
        if (isSelecting)
        {
            //计算当前鼠标位置和开始绘制选框的时的位置的偏移量，并表现在选择框的实际大小中  
            Vector3 offsetPos = startPos - Input.mousePosition;
            selectionRect.sizeDelta = new Vector2(Mathf.Abs(offsetPos.x), Mathf.Abs(offsetPos.y));
            // The size is always positive, so the drag direction comes from the scale. With the
            // pivot at top-left, dragging from (100,300) to (40,360) gives offset (60,-60) and
            // scale (-1,-1), which mirrors the frame left and up so it reaches the cursor.
            selectionRect.localScale = new Vector3(offsetPos.x > 0 ? -1 : 1, offsetPos.y < 0 ? -1 : 1, 1);
        }
    }
}
