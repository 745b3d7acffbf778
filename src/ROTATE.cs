using UnityEngine;

public class ROTATE : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// It turns a fixed two degrees per frame, so spin speed follows the frame rate.
		transform.Rotate(Vector3.up*2);
	}
}
