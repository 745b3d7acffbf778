/*
 * After each enable, checks every half second whether the particle system or any of its children
 * is still alive. Once none is, it either deactivates the object (OnlyDeactivate) or destroys it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;
	
	void OnEnable()
	{
		// The check restarts on every enable because deactivating a GameObject stops its
		// coroutines.
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = this.GetComponent<ParticleSystem>();	// Ahora con el SetActive, hay que cacharlo aquí.
		while(ps != null)
		{
			yield return new WaitForSeconds(0.5f);
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                    break;
                }
                else
                {
                    Destroy(this.gameObject);
                    break;
                }
            }
		}

    }
}
