/*
 * Scrolls two shield texture layers on this object's material each frame; offsets are Time.time
 * times scrollX and scrollY, with the second layer at double speed.
 */
using UnityEngine;
using System;

		[Serializable]
		public class ShieldScroll : MonoBehaviour {
		
			public float scrollX;
			public float scrollY;
			
			public virtual void Start () {
			
			}
			
			public virtual void Update () {
				float offsetX = Time.time * scrollX;
				float offsetY = Time.time * scrollY;
				renderer.material.SetTextureOffset ("_ShieldTexture", new Vector2(offsetX, offsetY));
				renderer.material.SetTextureOffset ("_ShieldTex2", new Vector2(offsetX, offsetY) * 2);
			}
			
		}
