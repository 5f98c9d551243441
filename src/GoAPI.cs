/*
 * Declares option sets for a tweening system: update timing, tween state, shake targets,
 * interpolation, log level, loop style, spline curve kinds and look-at modes.
 */
using UnityEngine;

// *****************************************************
// GoTween
// *****************************************************
public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}

public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}



// *****************************************************
// GoTweenShake
// *****************************************************
[System.Flags]
public enum GoShakeType
{
	/// <summary>
	/// Each member is a distinct bit, so shake targets combine; for example Position | Eulers is 1
	/// + 4 = 5.
	/// </summary>
	Position = 1 << 0,
	Scale = 1 << 1,
	Eulers = 1 << 2
}

public enum GoSmoothingType
{
	Lerp,
	Slerp
}



// *****************************************************
// GoLogLevel
// *****************************************************

public enum GoLogLevel
{
	None,
	Info,
	Warn,
	Error
}




// *****************************************************
// GoAnimation
// *****************************************************

public enum GoLoopType
{
	/// <summary>
	/// RestartFromBeginning and PingPong are the only two loop styles offered.
	/// </summary>
	RestartFromBeginning,
	PingPong
}




// *****************************************************
// GoSpline
// *****************************************************

public enum GoSplineType
{
	StraightLine,
	QuadraticBezier,
	CubicBezier,
	CatmullRom
}

public enum GoLookAtType
{
	None,
	NextPathNode,
	TargetTransform
}
