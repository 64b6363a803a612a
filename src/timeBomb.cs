/*
 * Destroys its object after lifeTime seconds.
 */
using UnityEngine;

public class timeBomb : MonoBehaviour
{
	public float lifeTime = 1.0f;
	
	void Update()
	{
		lifeTime -= Time.deltaTime;
		if(lifeTime <= 0.0f)
		{
			Destroy(gameObject);
		}
	}
}
