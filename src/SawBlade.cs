/*
 * Keeps a list of colliders inside the blade trigger, adding on enter and removing on exit, and
 * every 0.2 seconds drops entries whose objects were destroyed, since those leave no exit event.
 */
using UnityEngine;
using System.Collections.Generic;

public class SawBlade: MonoBehaviour
{

	public List<Collider> collidersInSaw;
	public Vector3 lastCollisionPoint;
	private float tidyUpCD = 0.0f;
	
	void Start()
	{
		
	}
	void Update()
	{
		tidyUpCD -= Time.deltaTime;
		if(tidyUpCD < 0)
		{
			tidyUpCD = 0.2f;
			RemoveDestroyedColliders();
		}
	}
	
	void RemoveDestroyedColliders()
	{
		collidersInSaw.RemoveAll(c => c == null);
	}
	
	void OnTriggerEnter(Collider collider)
	{
		collidersInSaw.Add(collider);
		
	}
	void OnTriggerExit(Collider collider)
	{
			collidersInSaw.Remove(collider);
	}
}
