/*
 * Chases the player in the map plane and kills it on contact. FixedUpdate steers velocity toward
 * the player, with thrust ramping up at first. Update applies the motion, tests for overlap and
 * spins the ghost faster the closer it is.
 */
using UnityEngine;

[System.Serializable]
public class GhostControl : MonoBehaviour{
	public float moveSpeed;
	public float moveDamping;

	private float startupTimer;
	private Vector2 velocity;
	// Use this for initialization
	public virtual void Start (){
	
	}
	
	// Update is called once per frame
	public virtual void Update (){
		transform.position += (Vector3)velocity*Time.deltaTime;

		// The ramp grows by about frame time over 5 per frame, capped at 0.02, so full thrust
		// takes at least 50 frames.
		startupTimer += Mathf.Min(Time.deltaTime/5f,1f/50f);
		if(startupTimer > 1f)
			startupTimer = 1f;

		// Any collider on layer 8 within 0.5 units sets the player's dead flag.
		if(Physics.CheckSphere(transform.position,.5f,1<<8))
			CandyBlaster.dead = true;

		if(CandyBlaster.instance!=null){
			float dist = (CandyBlaster.instance.transform.position - transform.position).magnitude/5;
			dist = 1f - Mathf.Clamp01(dist);
			// Example: 2.5 units away gives 0.5, then 0.55, so 550 degrees per second; 5 or more
			// units gives the minimum of 100.
			dist = .1f + .9f*dist;
			transform.RotateAround(transform.position, Vector3.up, 1000*dist * Time.deltaTime);
		}
	}
	
	public virtual void FixedUpdate (){
		if(CandyBlaster.instance!=null){
			Vector2 targPos = CandyBlaster.instance.transform.position;
			Vector2 thisPos = transform.position;
			Vector2 targetVector = targPos-thisPos;
			velocity += targetVector.normalized*startupTimer*moveSpeed*Time.fixedDeltaTime;
			velocity*=moveDamping;
		}
	}
}
