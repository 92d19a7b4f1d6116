/*
 * Signature for blending two point extra-data values by a normalized parameter.
 */
using UnityEngine;

namespace BezierSolution
{
	public delegate BezierPoint.ExtraData ExtraDataLerpFunction( BezierPoint.ExtraData data1, BezierPoint.ExtraData data2, float normalizedT );
}
