/*
 * Contract for a PreMove step that takes a time step, with a settable order number.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public interface IPreMover
	{
		void PreMove(float deltaTime);
		int PrMOrder{ get; set; }
	}
}
