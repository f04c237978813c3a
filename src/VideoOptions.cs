/*
 * Keeps an NGUI video options panel in step with Unity's screen and quality settings. Awake loads
 * the saved resolution from PlayerPrefs and the live fullscreen, vsync and antialiasing state into
 * the widgets and into private mirror fields. Each change handler compares the new widget value
 * with its mirror and touches Screen or QualitySettings only when the two differ. The aspect ratio
 * chosen in one popup decides, through CalculateResolutions, which sizes the resolution popup
 * lists.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class VideoOptions : MonoBehaviour {
	
	public UIPopupList resolutionsMenu;
	public UIPopupList aspectRatioMenu;
	public UICheckbox fullscreenCheckbox;
	public UICheckbox vsyncCheckbox;
	public UIPopupList antialiasingMenu;
	
	private int selectedResolutionWidth;
	private int selectedResolutionHeight;
	private bool fullscreen;
	public int currentResolutionWidth;
	public int currentResolutionHeight;
	private int antialiasing;
	private float currentAspectRatio;
	private string aspectRatioText;
	private string antialiasingText;
	private bool vsync;
	private Resolution[] resolutions;
	/// <summary>
	/// First resolution of the current aspect ratio found by the last CalculateResolutions run;
	/// OnAspectRatioSelectionChange selects it.
	/// </summary>
	private int firstResolutionWidth;
	private int firstResolutionHeight;
	
	public virtual void Awake() {
		resolutions = Screen.resolutions;
		// PlayerPrefs.GetInt returns 0 for a missing key, so the saved resolution is used only
		// when both keys hold nonzero values.
		if(PlayerPrefs.GetInt("ScreenWidth") != 0 && PlayerPrefs.GetInt("ScreenHeight") != 0) {
			currentResolutionWidth = PlayerPrefs.GetInt("ScreenWidth");
			currentResolutionHeight = PlayerPrefs.GetInt("ScreenHeight");
			// Rounds to two decimals so the ratio can match fixed values: 1920x1080 gives 1.777… →
			// 177.78 → 178 → 1.78, and 1024x768 gives 1.33.
			currentAspectRatio = Mathf.Round(((float)currentResolutionWidth / (float)currentResolutionHeight) * 100) / 100;
			resolutionsMenu.@selection = currentResolutionWidth + " x " + currentResolutionHeight;
			// Needs currentAspectRatio from above; at its default 0 no resolution would match.
			CalculateResolutions();
			// A ratio outside these four leaves aspectRatioText null and the popup unchanged.
			if(currentAspectRatio == 1.78f) {
				aspectRatioText = "16:9";
				aspectRatioMenu.@selection = "16:9";
			}
			else {
				if(currentAspectRatio == 1.6f) {
					aspectRatioText = "16:10";
					aspectRatioMenu.@selection = "16:10";
				}
				else {
					if(currentAspectRatio == 1.25f) {
						aspectRatioText = "5:4";
						aspectRatioMenu.@selection = "5:4";
					}
					else {
						if(currentAspectRatio == 1.33f) {
							aspectRatioText = "4:3";
							aspectRatioMenu.@selection = "4:3";
						}
					}
				}
			}
		}
		if(Screen.fullScreen) {
			fullscreen = true;
			fullscreenCheckbox.isChecked = true;
		}
		else {
			fullscreen = false;
			fullscreenCheckbox.isChecked = false;
		}
		if(QualitySettings.vSyncCount == 0) {
			vsyncCheckbox.isChecked = false;
			vsync = false;
		}
		else {
			vsyncCheckbox.isChecked = true;
			vsync = true;
		}
		antialiasing = QualitySettings.antiAliasing;
		// Levels other than 0, 2, 4 and 8 leave the popup and antialiasingText unset.
		if(antialiasing == 0) {
			antialiasingMenu.@selection = "Off";
			antialiasingText = "Off";
		}
		else {
			if(antialiasing == 2) {
				antialiasingMenu.@selection = "2x";
				antialiasingText = "2x";
			}
			else {
				if(antialiasing == 4) {
					antialiasingMenu.@selection = "4x";
					antialiasingText = "4x";
				}
				else {
					if(antialiasing == 8) {
						antialiasingMenu.@selection = "8x";
						antialiasingText = "8x";
					}
				}
			}
		}
	}
	
	public virtual void CalculateResolutions() {
		// Rebuilds the list from scratch. If nothing matches, the list stays empty and
		// firstResolutionWidth/Height keep their old values.
		resolutionsMenu.items.Clear();
		float aspectRatio = default(float);
		bool foundFirst = false;
		{
			for (int i = 0; i < resolutions.Length; i++) {
				Resolution resolution = resolutions[i];
				aspectRatio = Mathf.Round(((float)resolution.width / (float)resolution.height) * 100) / 100;
				if(aspectRatio == currentAspectRatio) {
					resolutionsMenu.items.Add(resolution.width + " x " + resolution.height);
					// Only the first match is kept, in the order Screen.resolutions gives.
					if(!foundFirst) {
						foundFirst = true;
						firstResolutionWidth = resolution.width;
						firstResolutionHeight = resolution.height;
					}
				}
			}
		}
	}
	
	public virtual void OnAspectRatioSelectionChange(string val) {
		// Skips the rebuild when the popup reports the value it already shows.
		if(val != aspectRatioText) {
			if(val == "16:9") {
				currentAspectRatio = 1.78f;
				aspectRatioText = "16:9";
			}
			else {
				if(val == "16:10") {
					currentAspectRatio = 1.6f;
					aspectRatioText = "16:10";
				}
				else {
					if(val == "5:4") {
						currentAspectRatio = 1.25f;
						aspectRatioText = "5:4";
					}
					else {
						if(val == "4:3") {
							currentAspectRatio = 1.33f;
							aspectRatioText = "4:3";
						}
					}
				}
			}
			CalculateResolutions();
			// Selects the first size of the new ratio so the popup never keeps a size from the old
			// ratio; a ratio with no sizes selects none.
			resolutionsMenu.@selection = (resolutionsMenu.items.Count > 0) ? firstResolutionWidth + " x " + firstResolutionHeight : "";
		}
	}
	
	public virtual void OnResolutionSelectionChange(string val) {
		if(!String.IsNullOrEmpty(val)) {
			// "1920 x 1080" splits into "1920 " and " 1080"; trimming strips the whitespace before
			// parseInt.
			string[] stringSplit = val.Split(new char[]{'x'});
			selectedResolutionWidth = UnityBuiltins.parseInt(stringSplit[0].TrimEnd());
			selectedResolutionHeight = UnityBuiltins.parseInt(stringSplit[1].TrimStart());
			// Applies only a size that differs from the last one applied, keeping the current
			// fullscreen mode.
			if(selectedResolutionWidth != currentResolutionWidth || selectedResolutionHeight != currentResolutionHeight) {
				if(fullscreen) {
					Screen.SetResolution(selectedResolutionWidth, selectedResolutionHeight, true);
					currentResolutionWidth = selectedResolutionWidth;
					currentResolutionHeight = selectedResolutionHeight;
				}
				else {
					Screen.SetResolution(selectedResolutionWidth, selectedResolutionHeight, false);
					currentResolutionWidth = selectedResolutionWidth;
					currentResolutionHeight = selectedResolutionHeight;
				}
			}
		}
	}
	
	public virtual void OnAntiAliasingSelectionChange(string val) {
		// As in the other handlers, acts only when the value differs from its mirror field;
		// unknown labels change nothing.
		if(val != antialiasingText) {
			if(val == "Off") {
				QualitySettings.antiAliasing = 0;
				antialiasingText = "Off";
			}
			else {
				if(val == "2x") {
					QualitySettings.antiAliasing = 2;
					antialiasingText = "2x";
				}
				else {
					if(val == "4x") {
						QualitySettings.antiAliasing = 4;
						antialiasingText = "4x";
					}
					else {
						if(val == "8x") {
							QualitySettings.antiAliasing = 8;
							antialiasingText = "8x";
						}
					}
				}
			}
		}
	}
	
	public virtual void OnVsyncToggle(bool val) {
		if(val != vsync) {
			if(val) {
				QualitySettings.vSyncCount = 1;
				vsync = true;
			}
			else {
				QualitySettings.vSyncCount = 0;
				vsync = false;
			}
		}
	}
	
	public virtual void OnFullscreenToggle(bool val) {
		if(val != fullscreen) {
			if(val) {
				fullscreen = true;
				Screen.fullScreen = true;
			}
			else {
				fullscreen = false;
				Screen.fullScreen = false;
			}
		}
	}
}
