/*
 * Contract that takes a time step and the original size and returns a replacement size, with a
 * settable order number.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public interface ISizeOverrider
	{
		float OverrideSize (float deltaTime, float originalSize); 	
		int SOOrder { get; set; }
	}
}
