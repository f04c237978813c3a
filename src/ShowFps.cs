/*
 * Displays milliseconds per frame and frames per second, averaged over each updateInterval of real
 * time, in a hidden GUIText object created on first use and destroyed when disabled.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class ShowFps : MonoBehaviour {
	
	private GUIText gui;
	private float updateInterval = 1;
	private double lastInterval;
	private int frames;
	
	public virtual void Start() {
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	public virtual void OnDisable() {
		if(gui) {
			UnityEngine.Object.DestroyImmediate(gui.gameObject);
		}
	}
	
	public virtual void Update() {
		frames++;
		float timeNow = Time.realtimeSinceStartup;
		// Uses realtimeSinceStartup so the reading ignores Time.timeScale.
		if(!(timeNow <= lastInterval + updateInterval)) {
			if(!gui) {
				GameObject go = new GameObject("FPS Display", new System.Type[]{typeof(GUIText)});
				go.hideFlags = HideFlags.HideAndDontSave;
				go.transform.position = new Vector3(0, 0, 0);
				gui = go.guiText;
				gui.pixelOffset = new Vector2(5, 55);
			}
			// 120 frames over 2.0 s gives 60.00FPS and 16.7ms; Max keeps a zero rate from dividing
			// by zero.
			float fps = (float)(frames / (timeNow - lastInterval));
			float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
			gui.text = ms.ToString("f1") + "ms " + fps.ToString("f2") + "FPS";
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
