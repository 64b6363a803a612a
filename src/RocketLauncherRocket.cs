/*
 * Rocket that does nothing until ShootMe is called. It then slides along its local up axis while
 * still parented. Once it is startFlyingDistance from its fire point, it gets its own gravity-free
 * rigidbody, takes the owner's velocity, unparents and thrusts along its up axis. It explodes on
 * any collision, or when its lifetime runs out in flight.
 */
using UnityEngine;

public class RocketLauncherRocket : MonoBehaviour {
	
	public float rocketSpeed;
	
	bool flying;
	bool movingOut;
	public float moveOutSpeed;
	
	Vector3 firePoint;
	public float startFlyingDistance;
	
	public float lifetime;
	
	Rigidbody mainParent;
	
	public GameObject explosion;
	public GameObject rocketFlame;
	
	AudioSource audioSource;
	AudioSource audioOneShot;

	public AudioClip rocketStartSound;
	public AudioClip rocketLoopSound;

	void Awake() {
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = rocketLoopSound;
		audioSource.loop = true;
		audioOneShot = gameObject.AddComponent<AudioSource>();
	}

	void Update() {
		if( movingOut ) {
			transform.Translate( Vector3.up * Time.deltaTime * moveOutSpeed );
			// Distance is measured in parent-local space, which is why firePoint stores
			// localPosition.
			if( (firePoint - transform.localPosition).magnitude > startFlyingDistance ) {
				FreeFlight();
			}
		}
		
		if( flying ) {
			// lifetime counts down only during free flight, not during the slide out.
			lifetime -= Time.deltaTime;
			if( lifetime <= 0f ) Explode();
		}
	}
	
	void FixedUpdate() {
		if( flying ) {
			rigidbody.AddForce( transform.up * rocketSpeed );
		}
	}

	void Explode() {
		Instantiate( explosion, transform.position, turn180(transform.rotation) );
		Destroy( gameObject );
	}
	
	Quaternion turn180( Quaternion q ){
		Vector3 v = q.eulerAngles;
		// Subtracting 180 from the x angle turns the explosion around, reversing its up and
		// forward axes.
		v.x -= 180f;
		return Quaternion.Euler( v );
	}
	
	public void ShootMe( Rigidbody owner ){
		firePoint = transform.localPosition;
		movingOut = true;
		mainParent = owner;

		audioOneShot.PlayOneShot(rocketStartSound);
		audioSource.Play();
	}
	
	void FreeFlight() {
		// The rigidbody is added only here, so FixedUpdate's thrust and the velocity copy come
		// after the slide out.
		gameObject.AddComponent<Rigidbody>();
		rigidbody.useGravity = false;
		rigidbody.velocity = mainParent.velocity;
		flying = true;
		movingOut = false;
		
		transform.parent = null;
		
		rocketFlame.SetActive(true);
	}
	
	void OnCollisionEnter( Collision collision ){
		Explode();
	}
}
