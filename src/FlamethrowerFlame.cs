/*
 * Trigger volume that keeps a list of damageable scripts inside it. While burning is on, it sends
 * each one a Damage message scaled by frame time, so damage is a rate per second.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlamethrowerFlame : MonoBehaviour {
	
	public float damage;
	public bool burning;
	
	public List<MonoBehaviour> collidersInFlame;
	
	void Start () {
	
	}
	
	void Update () {
		if( burning ) {
			foreach( MonoBehaviour script in collidersInFlame ) {
				// The null check skips entries whose objects were destroyed while inside the
				// trigger.
				if( script != null ) script.SendMessage("Damage", damage * Time.deltaTime );
			}
		}
	}
	
	void FixedUpdate () {
	
	}

	void OnTriggerEnter( Collider collider ){
		MonoBehaviour damageScript = Collection.GetDamageScript( collider );
		if( damageScript != null ) {
			// Nothing stops duplicates, and Remove takes out one entry per exit.
			collidersInFlame.Add( damageScript );
		}
	}
	
	void OnTriggerExit( Collider collider ){
		MonoBehaviour damageScript = Collection.GetDamageScript( collider );
		if( damageScript != null ) {
			collidersInFlame.Remove( damageScript );
		}
	}
}
