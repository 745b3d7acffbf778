/*
 * Moves the object every frame along a direction chosen randomly at start, scaled by axis and
 * offset by baseDir. It optionally adds a downward drift from Physics.gravity.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {
	public float speed = 30;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	public bool gravity;
	
	private Vector3 dir;

	void Start () {
		dir = new Vector3(Random.Range(0, 360.0f), Random.Range(0, 360.0f), Random.Range(0, 360.0f)).normalized;
		// Scale multiplies the vectors component by component, so an axis of (1,0,1) removes the
		// vertical part before baseDir is added.
		dir.Scale(axis); dir += baseDir;
	}
	
	void Update () {
		transform.Translate( dir * speed * Time.deltaTime);
		
		if (gravity) transform.Translate(Physics.gravity * Time.deltaTime);
	}
}
