/*
 * Fades the casing to full transparency over one second, starting one second after Start.
 */
using UnityEngine;

[System.Serializable]
public class BulletCasing : MonoBehaviour  {
	
	public virtual void Start () {
		Invoke("FadeOut", 1);
	}

	public virtual void OnBecameInvisible () {
	}

	public virtual void FadeOut () {
		iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0, "time", 1));
	}
}
