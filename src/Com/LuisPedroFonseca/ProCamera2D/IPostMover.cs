/*
 * Contract for a PostMove step that takes a time step, with a settable order number.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public interface IPostMover
	{
		void PostMove(float deltaTime);
		int PMOrder{ get; set; }
	}
}
