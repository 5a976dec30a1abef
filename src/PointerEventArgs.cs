/*
 * Carries controller index, flags, hit distance and target transform for pointer events.
 */
using UnityEngine;

public struct PointerEventArgs
{
	public uint controllerIndex;
	public uint flags;
	public float distance;
	public Transform target;
}

public delegate void PointerEventHandler( object sender, PointerEventArgs e );
