/*
 * Runs a fired candy's short life: it pops after one second unless it comes near a bucket that
 * still needs candy. A grab removes its physics body and counts it in that bucket at once. The
 * candy then flies along an arc into the bucket over one second before it is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class CandyControl : MonoBehaviour {
	public GameObject popEffect;
	public AnimationCurve grabCurve;

	private float lifetime=1;
	private float fallVelocity;
	private Transform targetBucket;
	private Vector3 grabPosition;
	private Vector3 targetPosition;
	private float grabTimer;

	public virtual void Start (){
		if(LevelControl.cLevel.giantCandy){
			// Giant-candy levels use larger, heavier candy.
			transform.localScale = Vector3.one*Random.Range(.3f,.5f);
			rigidbody.mass = 5f;
		}else{
			transform.localScale = Vector3.one*Random.Range(.1f,.2f);
		}
	}//function Start
	
	public virtual void Update () {
		if(targetBucket == null){
			//Check lifetime
			lifetime-=Time.deltaTime;
			if(lifetime <= 0f){
				Instantiate(popEffect,transform.position,transform.rotation);
				Destroy(this.gameObject);
			}
			
			//Check for bucket grabbing
			Vector2 cPos = transform.position;
			for(int i = 0; i < BucketControl.allBuckets.Count; i++){
				Vector2 bPos = BucketControl.allBuckets[i].transform.position;
				float dist = (cPos-bPos).magnitude;
				// The first bucket in list order that is under its goal and within its grabRadius
				// takes the candy.
				if(BucketControl.allBuckets[i].candies >= BucketControl.allBuckets[i].goalCandies || dist >= BucketControl.allBuckets[i].grabRadius) continue;
					targetBucket = BucketControl.allBuckets[i].transform;
					grabPosition = transform.position;
					targetPosition = targetBucket.position + Random.insideUnitSphere*.2f;
					Destroy(rigidbody);
					BucketControl.allBuckets[i].candies++;
					break;
			}
		}else{
			grabTimer+=Time.deltaTime;
			grabTimer = Mathf.Clamp01(grabTimer);
			// grabTimer runs from 0 to 1 over one second, and the curve's value is doubled as
			// extra height above the straight path.
			transform.position = Vector3.Lerp(grabPosition,targetPosition, grabTimer) + Vector3.up*2f*grabCurve.Evaluate(grabTimer);
			transform.localScale = Vector3.Lerp(transform.localScale,Vector3.one*.1f,3f*Time.deltaTime);
			
			if(grabTimer >=1f)
				Destroy(this.gameObject);
		}
	}//function Update
}//class CandyControl
