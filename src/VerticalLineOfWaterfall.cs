/*
 * Animates one waterfall line. StartFalling stores speed, length, lowest point and color, then
 * Elongation grows the sprite height by speed per second while moving it down half the growth.
 * Fall then moves the line down until pos.y plus half its height reaches lowestPoint, and destroys
 * it.
 */
using UnityEngine;
using System.Collections;

public class VerticalLineOfWaterfall : MonoBehaviour
{
	private float speed;//下落速度
	/// <summary>
	/// 长度
	/// </summary>
	private float lenght;

	private float lowestPoint;//最低点

	private SpriteRenderer sprite;
	private Vector2 size;
	//先是由顶点向下延长，直到达到指定长度后，自身开始下降，直到到达最低点
	private Vector3 pos;
	private Transform trans;


	void Awake()
	{
		trans = transform;
		sprite = GetComponent<SpriteRenderer>();
	}

	public void StartFalling(float speed, float lenght, float lowestPoint,Color c)
	{
		this.speed = speed;
		this.lenght = lenght;
		this.lowestPoint = lowestPoint;
		sprite.color = c;
		// Growth starts from the sprite's current height; if that already reaches lenght, the line
		// goes straight to Fall.
		size = sprite.size;
		pos = trans.localPosition;
		StartCoroutine(Elongation());
	}

	IEnumerator Elongation()
	{
		while(size.y < lenght)
		{
			float lenghtTemp = speed * Time.deltaTime;
			size.y += lenghtTemp;
			
			if(size.y > lenght) 
			{
				size.y = lenght;
			}
			
			sprite.size = size;
			pos.y -= lenghtTemp * 0.5f;
			trans.localPosition = pos;
			yield return null;
		}
		
		StartCoroutine(Fall());
	}

	IEnumerator Fall()
	{
		while(pos.y + size.y*0.5f > lowestPoint)
		{
			pos.y -= speed * Time.deltaTime;
			trans.localPosition = pos;
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
