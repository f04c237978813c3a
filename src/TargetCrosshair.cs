/*
 * Animates a crosshair marker. StartCrosshair plays a sound, shrinks the marker linearly to 0.2
 * scale over 0.5 s and loops a ping-pong spin about z. ResetCrosshair stops all iTween motion on
 * the object and restores the scale and rotation captured in Awake.
 */
using UnityEngine;

[System.Serializable]
public class TargetCrosshair : MonoBehaviour
{
	public GameObject trigger;
	private Quaternion originalRotation;
	private Vector3 originalScale;

	

	public virtual void  Awake (){
		originalScale = transform.localScale;
		originalRotation = transform.rotation;
	}

	public virtual void  StartCrosshair (){
		AudioController.Play("CrosshairAppear");
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.2f, "y", 0.2f, "z", 0.2f, "easetype", "linear", "time", 0.5f));
		iTween.RotateBy(gameObject, iTween.Hash("z", 1, "time", 1.2f, "easetype", "easeInOutQuad", "looptype", "pingPong"));
	}
	
	public virtual void  ResetCrosshair (){
		iTween.Stop(gameObject);
		transform.localScale = originalScale;
		transform.rotation = originalRotation;
	}
	
	public virtual void  DisableTriggers (){
		trigger.SetActive(false);
	}
}
