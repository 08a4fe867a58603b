/*
 * Contract that takes a time step and a float size delta and returns an adjusted delta, with a
 * settable order number.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public interface ISizeDeltaChanger
	{
		float AdjustSize(float deltaTime, float originalDelta); 	
		int SDCOrder{ get; set; }
	}
}
