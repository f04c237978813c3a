/*
 * Links three NGUI sliders to the SFX, Music and Ambience category volumes. Awake sets each slider
 * from the category's current volume, so the menu opens at the current levels. Each change handler
 * writes the new value back to its category and copies it into a public field.
 */
using UnityEngine;
using System;

		[Serializable]
		public class AudioOptions : MonoBehaviour {
			public UISlider sfxSlider;
			public UISlider musicSlider;
			public UISlider ambienceSlider;
			
			public float sfxVolume;
			public float musicVolume;
			public float ambienceVolume;
			
			
			public virtual void Awake () {
				sfxSlider.sliderValue = AudioController.GetCategoryVolume ("SFX");
				musicSlider.sliderValue = AudioController.GetCategoryVolume ("Music");
				ambienceSlider.sliderValue = AudioController.GetCategoryVolume ("Ambience");
			}
			
			public virtual void Start () {
			}
			
			public virtual void OnSfxSliderChange ( float val ) {
				AudioController.SetCategoryVolume ("SFX", val);
				sfxVolume = val;
			}
			
			public virtual void OnMusicSliderChange ( float val ) {
				AudioController.SetCategoryVolume ("Music", val);
				musicVolume = val;
			}
		
			public virtual void OnAmbienceSliderChange ( float val ) {
				AudioController.SetCategoryVolume ("Ambience", val);
				ambienceVolume = val;
			}
		}
