/*
 * Moves this object down its local Y axis at a random 2 to 3 units per second and destroys it once
 * below -25.
 */
using UnityEngine;

public class SimpleFall : MonoBehaviour
{
	private float speed;
	
	private Vector3 pos;
	private Transform trans;
	
	private float minPoint = -25;

	void Start()
	{
		trans = transform;
		pos = trans.localPosition;
		speed = Random.Range(2f,3f);
	}

	void Update()
	{
		pos.y -= speed * Time.deltaTime;
		if(pos.y<minPoint)
		{
			Destroy(gameObject);
		}
		else
		{
			trans.localPosition = pos;
		}
	}
}
