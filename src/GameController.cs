/*
 * Declares enums naming nine game modes and four shapes.
 */
using DG.Tweening;
using UnityEngine;

public enum GameMode
{
	ENDLESS,
	REDBALL,
	REVERSE,
	SCORE,
	DODGE,
	FASTER,
	TRANSFORM,
	SPEEDUP,
	RANDOM
}

public enum Shape {RECTANGLE, TRIANGLE, CIRCLE, STAR}
