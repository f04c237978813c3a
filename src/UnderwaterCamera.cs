/*
 * Switches global render settings by camera height. Below underwaterLevel it applies blue fog and
 * the noSkybox material; otherwise it restores the fog and skybox values captured in Start.
 */
using UnityEngine;

[System.Serializable]
public class UnderwaterCamera : MonoBehaviour
{

	public int underwaterLevel = 7;
	/// <summary>
	/// These are held as object and unboxed in Update, so Start must run first; the boxed values
	/// are copies taken at startup.
	/// </summary>
	private object defaultFog = null;
	private object defaultFogColor = null;
	private object defaultFogDensity = null;
	private object defaultSkybox = null;
	public Material noSkybox;

	public virtual void  Start (){
		camera.backgroundColor = new Color(0.0f, 0.4f, 0.7f, 1.0f);
		defaultFog = RenderSettings.fog;
		defaultFogColor = RenderSettings.fogColor;
		defaultFogDensity = RenderSettings.fogDensity;
		defaultSkybox = RenderSettings.skybox;
	}

	public virtual void  Update (){
		if(transform.position.y < underwaterLevel) {
			RenderSettings.fog = true;
			RenderSettings.fogColor = new Color(0.0f, 0.4f, 0.7f, 0.6f);
			RenderSettings.fogDensity = 0.03f;
			RenderSettings.skybox = noSkybox;
		}
		else {
			RenderSettings.fog = (bool) defaultFog;
			RenderSettings.fogColor = (Color) defaultFogColor;
			RenderSettings.fogDensity = (float) defaultFogDensity;
			RenderSettings.skybox = (Material) defaultSkybox;
		}
	}

}
