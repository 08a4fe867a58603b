/*
 * Enum of four door directions in the top-down shooter namespace.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter
{
	public enum DoorDirection { Left, Right, Up, Down }
}
