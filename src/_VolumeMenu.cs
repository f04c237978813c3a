/*
 * IMGUI volume screen: a 0–10 slider sets AudioListener.volume every frame, and Save stores both
 * the slider and the resulting volume in PlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
public class _VolumeMenu : MonoBehaviour {
	
	public float volumeSliderValue;
	
	public virtual void Start() {
		// A stored 0 reads the same as no saved value, so the slider then keeps its inspector
		// value.
		if(PlayerPrefs.GetFloat("SliderValue") != 0) {
			volumeSliderValue = PlayerPrefs.GetFloat("SliderValue");
			PlayerPrefs.GetFloat("MasterVolume");
		}
	}
	
	public virtual void Update() {
		// Maps the slider to 0–1: 7 gives 0.7.
		AudioListener.volume = volumeSliderValue / 10;
	}
	
	public virtual void OnGUI() {
		GUI.BeginGroup(new Rect(Screen.width / 2 - 205, Screen.height / 2 - 155, 410, 310));
		GUI.Label(new Rect(5, 5, 100, 30), "Volume:");
		volumeSliderValue = GUI.HorizontalSlider(new Rect(5, 30, 400, 30), volumeSliderValue, 0, 10);
		if(GUI.Button(new Rect(275, 250, 125, 50), "Save")) {
			PlayerPrefs.SetFloat("MasterVolume", AudioListener.volume);
			PlayerPrefs.SetFloat("SliderValue", volumeSliderValue);
		}
		if(GUI.Button(new Rect(5, 250, 125, 50), "Back")) {
			Application.LoadLevel("Main Menu");
		}
		GUI.EndGroup();
	}
}
