/*
 * Stops the particle system and its children effectDuration seconds after each enable. It also
 * disables any CFX_Demo_Translate on the object so it stops moving.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour {

	public float effectDuration = 2.5f;

	float timer;

	void OnEnable () {
		timer = effectDuration;
	}

	// Update is called once per frame
	void Update () {
		
		// A timer at or below zero means the stop has already happened, so it runs once per
		// enable.
		if (timer>0 ){
			timer -= Time.deltaTime;
			if (timer <= 0){
				GetComponent<ParticleSystem>().Stop(true);
				var script = gameObject.GetComponent<CFX_Demo_Translate>();
				if (script != null)	script.enabled = false;
			}
		}

	}
}
