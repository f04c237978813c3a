using UnityEngine;

public class ScrollingTexture : MonoBehaviour {
	public float scrollX;
	public float scrollY;	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Offset grows with time, so the texture scrolls scrollX and scrollY units per second.
		float x = Time.time * scrollX;
		float y = Time.time * scrollY;
		
		renderer.material.SetTextureOffset("_MainTex", new Vector2(x, y));
	}
}
