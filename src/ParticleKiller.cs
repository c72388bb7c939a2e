/*
 * Destroys its object killTime seconds after it starts.
 */
using UnityEngine;

[System.Serializable]
public class ParticleKiller : MonoBehaviour {
	public float killTime;

	public virtual void Start () {
		Destroy(gameObject,killTime);
	}//function Start
	

}//class ParticleKiller
