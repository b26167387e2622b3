/*
 * Scrolls this renderer's texture vertically, looping once every 120 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class BackdropAnimater : MonoBehaviour
{
	private Material itsMaterial;

	public virtual void Awake()
	{
		itsMaterial = GetComponent<Renderer>().material;
	}

	public virtual void Update()
	{
		// At Time.time 150, Repeat(1.25, 1) gives an offset of 0.25.
		float num = Mathf.Repeat(Time.time / 120f, 1f);
		Vector2 mainTextureOffset = itsMaterial.mainTextureOffset;
		mainTextureOffset.y = num;
		itsMaterial.mainTextureOffset = mainTextureOffset;
	}
}
