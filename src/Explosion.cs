using UnityEngine;

public class Explosion : MonoBehaviour {

    public float damage;
    public float explosionForce;
    public float lifeTime;
	public GameObject explosionFX;
	private AudioSource audioOneShot; 

	public Collection.AudioClipBatch explosionSounds;

	void Awake()
	{
		Object.Instantiate(explosionFX, transform.position, transform.rotation);

		// Explosion loids
		audioOneShot = gameObject.AddComponent<AudioSource>();
		// The sound plays on this object, so it ends when lifeTime destroys the object.
		audioOneShot.PlayOneShot(explosionSounds.RandomClip());
	}

    void OnTriggerEnter(Collider collider)
    {
        Collection.DamageCollider(collider, damage);
		// The force goes to the hierarchy root's rigidbody, where it has one. Radius 0 applies it
		// at full strength regardless of distance.
		Rigidbody body = Collection.FindMainParent(collider.gameObject).rigidbody;
		if (body)
			body.AddExplosionForce(explosionForce, this.transform.position, 0);
    }   
    
    // Kurzlebiger, aber nicht hitscannender Explosions-KoKidel :3
    void Update()
    {
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
