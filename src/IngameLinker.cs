using UnityEngine;

/// <summary>
/// Scene object "Ingame Linker": the explosions and hit sounds that robots and parts use, found
/// through Collection.IngameLinker().
/// </summary>
public class IngameLinker : MonoBehaviour {

	public GameObject partExplosion;
	public GameObject robotExplosion;

	public Collection.AudioClipBatch hitSounds;
}
