/*
 * Fades the curtain to transparent, after 2.5 s fades it back to opaque, and 2 s later loads the
 * Main Menu scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Startup : MonoBehaviour
{
	public GameObject curtain;

	public virtual IEnumerator  Start (){
		TweenAlpha.Begin(curtain, 1, 0);
		yield return new WaitForSeconds(2.5f);
		TweenAlpha.Begin(curtain, 1, 1);
		yield return new WaitForSeconds(2);
		Application.LoadLevel("Main Menu");

	}
}
