/*
 * Fades this object's alpha to 0 and back with an endless pingPong iTween loop, each leg taking
 * fadeTimer seconds.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Fade : MonoBehaviour 
{
    public float fadeTimer = 2.0f;

	public virtual void Start()
	{

        iTween.FadeTo(
        	gameObject, new Hashtable{
    		{"alpha", 0},
    		{"time", fadeTimer},
            {"looptype","pingPong"}
    });
	}

	public virtual void Update()
	{
	    
	}

	/// <summary>
	/// Public method that removes this object.
	/// </summary>
	public virtual void destroy()
	{
		Destroy(this.gameObject);
	}
}
