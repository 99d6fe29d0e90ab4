/*
 * Four motion blur modes, with Full as the zero default value.
 */
using UnityEngine;

public enum MotionBlurType
{
	Full,
	Alpha,
	PerObject,
	Velocity,
};
