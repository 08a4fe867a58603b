/*
 * Shared enums and two plain structs used by the camera code. The enums name modes for update
 * timing, auto scaling, content fitting, follow axes, movement planes, rail triggers, trigger
 * shapes, transition effects and easing. The structs hold one shake layer's settings and four
 * corner points.
 */
using UnityEngine;
using System;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum UpdateType
	{
		LateUpdate,
		FixedUpdate,
		ManualUpdate
	}

	public enum AutoScaleMode
	{
		None,
		Floor,
		Ceil,
		Round
	}

	public enum ContentFitterMode
	{
		AspectRatio,
		FixedWidth,
		FixedHeight
	}

	public enum FollowMode
	{
		BothAxis,
		HorizontalAxis,
		VerticalAxis
	}

	public enum MovementAxis
	{
		XY,
		XZ,
		YZ
	}

	public enum TriggerRailsMode
	{
		Disable,
		Enable,
	}

	public enum TriggerShape
	{
		CIRCLE,
		RECTANGLE
	}

	public enum TransitionFXDirection
	{
		Horizontal,
		Vertical
	}

	public enum TransitionFXSide
	{
		Left,
		Right,
		Up,
		Down,
	}

	public enum TransitionsFXShaders
	{
		Fade,
		Circle,
		Shutters,
		Wipe,
		Blinds,
		Texture
	}
		
	public enum EaseType
	{
		EaseInOut,
		EaseOut,
		EaseIn,
		Linear
	}

	/// <summary>
	/// Serializable, so Unity can save these inspector-edited values; each amplitude is limited to
	/// 0–100.
	/// </summary>
	[Serializable]
	public struct ConstantShakeLayer
	{
		[MinMaxSlider(0.001f, 10)]
		public Vector2 Frequency;

		[Range(0, 100)]
		public float AmplitudeHorizontal;

		[Range(0, 100)]
		public float AmplitudeVertical;

		[Range(0, 100)]
		public float AmplitudeDepth;
	}

	public struct RaycastOrigins
	{
		public Vector3 TopRight;
		public Vector3 TopLeft;
		public Vector3 BottomRight;
		public Vector3 BottomLeft;
	}
}
