using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;

[Serializable]
public class Fade : MonoBehaviour 
{
    public float fadeTimer;
    
    public Fade()
    {
        // Set in the constructor; inspector values replace it on serialized instances.
        fadeTimer = 2.0f;
    }

	public virtual void Start() //inherit 
	{

        // pingPong makes the object fade out and back in forever, each way taking fadeTimer
        // seconds.
        iTween.FadeTo(
        	gameObject, new Hashtable{
    		{"alpha", 0},
    		{"time", fadeTimer},
            {"looptype","pingPong"}
    });
	}

	public virtual void Update() //inherit 
	{
	    
	}

	public virtual void destroy() //inherit 
	{
		Destroy(this.gameObject);
	}
}
