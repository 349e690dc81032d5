using UnityEngine;

public class MatChange : MonoBehaviour {
	public float scrollSpeed = 0.3f;
	
	// Update is called once per frame
	void Update () {
		
		// Offset grows without bound over play time; the texture must use repeat wrap for the
		// scroll to keep tiling.
		float offset = Time.time * scrollSpeed;
		renderer.material.SetTextureOffset("_MainTex",new Vector2(-offset, 0));
	}
}
