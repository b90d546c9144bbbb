/*
 * Bit flags for flipping or rotating a tile, set above bit 23.
 */
using UnityEngine;

[System.Flags]
public enum tk2dTileFlags {
	None		= 0,
	FlipX		= 1 << 24,
	FlipY		= 1 << 25,
	Rot90		= 1 << 26,
}
