/*
 * Eases the camera toward the player set by the level loader and holds it zoomDistance back on z.
 * Each frame it closes moveSmooth times the frame time of the remaining gap.
 */
using UnityEngine;

[System.Serializable]
public class CameraControl : MonoBehaviour {
	public float moveSmooth;
	
	[System.NonSerialized]
	public static float zoomDistance;
	[System.NonSerialized]
	public static Transform followTarget;

	public virtual void Start () {
		
	}
	
	public virtual void Update () {
		if(followTarget != null){
			Vector3 targetPosition = followTarget.position;
			targetPosition.z = -zoomDistance;
			transform.position = Vector3.Lerp(transform.position,targetPosition,moveSmooth*Time.deltaTime);
		}
	}
}
