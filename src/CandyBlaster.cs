/*
 * Drives the player, who has two nozzles that fire candy; each shot pushes the body the opposite
 * way. Keys Q and P and the on-screen BLUE and YELLOW buttons only set the qFired and pFired
 * flags, which Update then consumes. In normal levels a held key fires every shootTime seconds,
 * and only one key counts at a time. In giant-candy levels each press fires once, with a stronger
 * push. The static dead flag, set here or by a ghost, makes Update leave a death effect and
 * destroy the player.
 */
using UnityEngine;

[System.Serializable]
public class CandyBlaster : MonoBehaviour {
	public float targetSpeed;
	public float angularAccelSpeed;
	public float shootTime;
	public GameObject[] candyPrefabs;
	public float candyForce;
	public float moveForce;
	public float giantMoveForce;
	public Transform[] spawnPoints;
	public GameObject deathEffect;

	private float[] shootTimers;
	/// <summary>
	/// -1 while Q owns the fire, 1 while P owns it and 0 when neither does; the other key is
	/// ignored until the owner is released.
	/// </summary>
	private int buttonHeld;
	[System.NonSerialized]
	public static bool dead;
	[System.NonSerialized]
	public static CandyBlaster instance;
	public bool qFired;
	public bool pFired;
	public GUIStyle blueButtonStyle;
	public GUIStyle yellowButtonStyle;

	public virtual void Start () {
		dead = false;
		qFired = false;
		pFired = false;
		shootTimers = new float[2];
		shootTimers[0] = 0;
		shootTimers[1] = 0;
		instance = this;
	}//function Start
	
	public virtual void Update () {
		if(!LevelControl.cLevel.giantCandy){
			if(Input.GetKey(KeyCode.Q) && buttonHeld != 1){
				buttonHeld = -1;
				// Wraps the timer back into the shootTime range; the nozzle fires each time it passes
				// shootTime.
				while(shootTimers[0] > shootTime)
					shootTimers[0] = shootTimers[0] - shootTime;
				shootTimers[0] = shootTimers[0] + Time.deltaTime;
				// Example with shootTime 0.2: the timer goes from 0.19 to 0.21 and fires. On the
				// next frame the loop above brings it back to 0.01 before adding, so shots follow
				// about 0.2 seconds apart.
				if(shootTimers[0] > shootTime)
					qFired = true;
			}else{
				// Releasing the key, or pressing it while P owns the fire, resets the timer, so
				// the next hold waits a full shootTime before its first shot.
				shootTimers[0] = 0;	
			}
			if(Input.GetKey(KeyCode.P)  && buttonHeld != -1){
				buttonHeld = 1;
				while(shootTimers[1] > shootTime)
					shootTimers[1] = shootTimers[1] - shootTime;
				shootTimers[1] = shootTimers[1] + Time.deltaTime;
				if(shootTimers[1] > shootTime)
					pFired = true;
			}else{
				shootTimers[1] = 0;	
			}
			if(!Input.GetKey(KeyCode.Q) && buttonHeld == -1)
				buttonHeld = 0;
			if(!Input.GetKey(KeyCode.P) && buttonHeld == 1)
				buttonHeld = 0;
		}else{//if(LevelControl.cLevel.giantCandy)
			if(Input.GetKeyDown(KeyCode.Q))
				qFired = true;
			if(Input.GetKeyDown(KeyCode.P))
				pFired = true;
		}

		if(qFired==true){
			qFired = false;
			// Normal-mode recoil is scaled by frame time; the giant branch applies giantMoveForce
			// unscaled, once per press.
			if(!LevelControl.cLevel.giantCandy){
				Vector3 launchVector = (spawnPoints[0].position - transform.position).normalized;
				GameObject tempCandy = (GameObject)Instantiate(candyPrefabs[Random.Range(0,candyPrefabs.Length)],spawnPoints[0].position,Random.rotation);
				// The random term scatters each candy's launch slightly.
				tempCandy.rigidbody.AddForce(candyForce*launchVector + Random.insideUnitSphere*20f);
				rigidbody.AddForce(-launchVector*moveForce*Time.deltaTime);
			}else{//if(LevelControl.cLevel.giantCandy)
				Vector3 launchVector = (spawnPoints[0].position - transform.position).normalized;
				GameObject tempCandy = (GameObject)Instantiate(candyPrefabs[Random.Range(0,candyPrefabs.Length)],spawnPoints[0].position,Random.rotation);
				tempCandy.rigidbody.AddForce(candyForce*launchVector + Random.insideUnitSphere*20f);
				rigidbody.AddForce(-launchVector*giantMoveForce);
			}
		}//if qFired
		if(pFired==true){
			pFired = false;
			if(!LevelControl.cLevel.giantCandy){
				Vector3 launchVector = (spawnPoints[1].position - transform.position).normalized;
				GameObject tempCandy = (GameObject)Instantiate(candyPrefabs[Random.Range(0,candyPrefabs.Length)],spawnPoints[1].position,Random.rotation);
				tempCandy.rigidbody.AddForce(candyForce*launchVector + Random.insideUnitSphere*20f);
				rigidbody.AddForce(-launchVector*moveForce*Time.deltaTime);
			}else{
				Vector3 launchVector = (spawnPoints[1].position - transform.position).normalized;
				GameObject tempCandy = (GameObject)Instantiate(candyPrefabs[Random.Range(0,candyPrefabs.Length)],spawnPoints[1].position,Random.rotation);
				tempCandy.rigidbody.AddForce(candyForce*launchVector + Random.insideUnitSphere*20f);
				rigidbody.AddForce(-launchVector*giantMoveForce);
			}
		}//if pFired

		// dead is static and is reset in Start. Destroying this object makes instance compare
		// equal to null, which the round controller reads as a loss.
		if(dead){
			Instantiate(deathEffect,transform.position,transform.rotation);
			Destroy(this.gameObject);
		}
	}//function Update
	
	public virtual void FixedUpdate (){
		// Each physics step eases the angular velocity toward a steady spin of targetSpeed about
		// z.
		rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity,new Vector3(0,0,targetSpeed),angularAccelSpeed*Time.fixedDeltaTime);
	}//function FixedUpdate
	
	public virtual void OnCollisionEnter (Collision collision){
		// Touching anything on layer 10 kills the player.
		if(collision.transform.gameObject.layer==10)
			dead = true;
	}//function OnCollisionEnter
	
	public virtual void OnGUI () {
		float buttonMargin = 10f;
		
		// RepeatButton reports true on every frame it is held, so these buttons set the flag each
		// frame, outside the shootTime spacing and the one-key rule used for the keys.
		if(GUI.RepeatButton(new Rect(buttonMargin, Screen.height - Screen.height*.13f, Screen.width*.15f, Screen.height*.12f),"BLUE",blueButtonStyle))
			qFired = true;
		if(GUI.RepeatButton(new Rect(Screen.width-Screen.width*.15f - buttonMargin, Screen.height - Screen.height*.13f, Screen.width*.15f, Screen.height*.12f),"YELLOW",yellowButtonStyle))
			pFired = true;
	}//function OnGUI
}//class CandyBlaster
