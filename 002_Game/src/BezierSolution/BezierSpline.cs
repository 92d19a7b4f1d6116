/*
 * Change-callback signature that receives a spline and its DirtyFlags, plus the auto-construct
 * modes.
 */
using UnityEngine;


namespace BezierSolution
{
	public delegate void SplineChangeDelegate( BezierSpline spline, DirtyFlags dirtyFlags );
	public enum SplineAutoConstructMode { None, Linear, Smooth1, Smooth2 };
}
