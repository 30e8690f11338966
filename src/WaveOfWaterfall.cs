/*
 * Makes the sprite's height swing between random targets within 0.16 to 0.75 at one unit per
 * second. Start picks a random direction and a starting height in the matching quarter of the
 * range. Each time the height reaches its target, it clamps there, reverses, and picks a new
 * target in the opposite quarter.
 */
using UnityEngine;

public class WaveOfWaterfall : MonoBehaviour
{
	const float minLength = 0.16f;
	const float maxLength = 0.75f;
	const float speed = 1f;

	private SpriteRenderer sprite;
	private Vector2 size;
	private float targetLength;
	private bool lengthening;

	void Start()
	{
		sprite = GetComponent<SpriteRenderer>();

		size = sprite.size;
		int direction = Random.Range(0,2);
		float rangeFraction = Random.Range(0f,0.25f);
		if(direction==0)
		{
			// For example, rangeFraction 0.2 gives a start of 0.59 * 0.2 + 0.16 = 0.278 and a
			// target of 0.75 - 0.118 = 0.632.
			size.y = (maxLength-minLength)*rangeFraction + minLength;
			sprite.size = size;
			lengthening = true;
			targetLength = maxLength-(maxLength-minLength)*rangeFraction;
		}
		else
		{
			size.y = maxLength-(maxLength-minLength)*rangeFraction;
			sprite.size = size;
			lengthening = false;
			targetLength = (maxLength-minLength)*rangeFraction + minLength;
		}
	}

	void Update()
	{
		if(lengthening)
		{
			size.y += speed * Time.deltaTime;
			if(size.y >= targetLength)
			{
				size.y = targetLength;
				sprite.size = size;

				lengthening = false;
				float rangeFraction = Random.Range(0f,0.25f);
				targetLength = (maxLength-minLength)*rangeFraction + minLength;
			}
			else
			{
				sprite.size = size;
			}
		}
		else
		{
			size.y -= speed * Time.deltaTime;
			if(size.y <= targetLength)
			{
				size.y = targetLength;
				sprite.size = size;
			
				lengthening = true;
				float rangeFraction = Random.Range(0f,0.25f);
				targetLength = maxLength-(maxLength-minLength)*rangeFraction;
			}
			else
			{
				sprite.size = size;
			}
		}
	}
}
