/*
 * Spawns falling lines at random intervals. Each spawn picks a random speed, length and spacing,
 * one of two prefabs and one of two colors. It instantiates the prefab under this object and calls
 * StartFalling.
 */
using UnityEngine;

public class Waterfall : MonoBehaviour
{
	[Header("两种宽度的线")]
	public GameObject line1;
	public GameObject line2;

	[Header("竖线相关的参数")]
	[Header("出现频率(单位:秒)")]
	public float lineIntervalMin;
	public float lineIntervalMax;
	[Header("下落速度")]
	public float lineSpeedMin;
	public float lineSpeedMax;
	[Header("长度")]
	public float lineLenghtMin;
	public float lineLenghtMax;
	[Header("X轴位置范围(相对坐标)")]
	public float xPosMin;
	public float xPosMax;
	[Header("每个条之间的间距")]
	public float lineDistanceMin;
	public float lineDistanceMax;//每个条之间的间距
	[Header("初始Y轴位置(相对坐标)")]
	public float yPos;//初始Y轴位置(相对坐标)
	[Header("初始Z轴位置(相对坐标)")]
	public float zPos;//初始Z轴位置(相对坐标)

	[Header("最低点")]
	public float lowestPoint;
	Color lineColor_1 = new Color(200/255f,245/255f,245/255f,1f);
	Color lineColor_2 = new Color(76/255f,159/255f,172/255f,1f);
	private float currentTime;
	private float targetTime;

	/// <summary>
	/// 上一个条所在的X轴位置
	/// </summary>
	private float lastPosX;


	/// <summary>
	/// targetTime starts at 0, so the first line spawns on the first frame.
	/// </summary>
	void Update()
	{
		currentTime += Time.deltaTime;
		if(currentTime >= targetTime)
		{
			float speed = Random.Range(lineSpeedMin, lineSpeedMax);
			float lenght = Random.Range(lineLenghtMin, lineLenghtMax);
			float dis = Random.Range(lineDistanceMin, lineDistanceMax);
			float x = lastPosX + dis;
			
			// Overshoot wraps to the other end. For example, with a range of -5..5, a last
			// position of 4 and a distance of 3, x is 7 and becomes -5 + 2 = -3. A negative
			// distance wraps the same way from the left.
			if(x > xPosMax)
			{
				x = xPosMin + (x - xPosMax);
			}
			else if(x < xPosMin)
			{
				x = xPosMax - (xPosMin - x);
			}
			
			Vector3 pos = new Vector3(x, yPos, zPos);
			lastPosX = x;
			GameObject Line;
			// The integer Random.Range excludes its max, so this is 0 or 1, giving each prefab an
			// even chance.
			int lineChoice = Random.Range(0,2);
			if(lineChoice==0)
			{
				Line = line1;
			}
			else
			{
				Line = line2;
			}
			
			Color c;
			int colorChoice =Random.Range(0,2);
			if(colorChoice==0)
			{
				c=lineColor_1;
			}
			else
			{
				c=lineColor_2;
			}
			
			VerticalLineOfWaterfall line = Instantiate(Line, transform).GetComponent<VerticalLineOfWaterfall>();
			line.transform.localPosition = pos;
			
			line.StartFalling(speed, lenght, lowestPoint,c);
			currentTime = 0f;
			targetTime = Random.Range(lineIntervalMin, lineIntervalMax);
		}
	}
}
