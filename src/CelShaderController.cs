using UnityEngine;

public class CelShaderController : MonoBehaviour {

    [SerializeField]
    private Color OutlineColor;
    [SerializeField]
    private float OutlineExtrusion = 0.05f;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // These are set as globals every frame, so all outline shaders follow Inspector changes
        // while the game runs.
        Shader.SetGlobalVector("_OutlineColor", OutlineColor);
        Shader.SetGlobalFloat("_OutlineExtrusion", OutlineExtrusion);
    }
}
