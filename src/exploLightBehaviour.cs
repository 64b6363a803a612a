using UnityEngine;

public class exploLightBehaviour : MonoBehaviour
{
	private float fadeAmount;
	public float fadeOutTime = 1.0f;
	// Use this for initialization
	void Start ()
	{
		// Linear fade rate chosen so intensity reaches zero after fadeOutTime seconds.
		fadeAmount = light.intensity / fadeOutTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(light.intensity > 0)
		{
			light.intensity -= fadeAmount * Time.deltaTime;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
