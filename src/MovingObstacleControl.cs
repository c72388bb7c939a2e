/*
 * Slides a block back and forth along one axis and reverses when a short ray ahead hits anything.
 */
using UnityEngine;

[System.Serializable]
public class MovingObstacleControl : MonoBehaviour {
	public float moveSpeed;
	[HideInInspector]
	public bool vertical;

	private int moveDir;
	private Vector2 moveVector;

	public virtual void Start () {
		// Random.Range with ints excludes the upper bound, so this is -1 or 1.
		moveDir = -1 + Random.Range(0,2)*2;
		if(vertical)
			moveVector = Vector2.up;
		else
			moveVector = Vector2.right;
	}
	
	public virtual void Update () {
		if(Physics.Raycast(transform.position+Vector3.forward*.4f,moveVector*moveDir,.5f+moveSpeed*Time.deltaTime))
			moveDir = -moveDir;
		else
			transform.position= transform.position + (Vector3)moveVector*moveDir*moveSpeed*Time.deltaTime;
	}
}
