/*
 * Contract that takes a time step and a position delta and returns an adjusted delta, with a
 * settable order number.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public interface IPositionDeltaChanger
	{
		Vector3 AdjustDelta(float deltaTime, Vector3 originalDelta); 	
		int PDCOrder{ get; set; }
	}
}
