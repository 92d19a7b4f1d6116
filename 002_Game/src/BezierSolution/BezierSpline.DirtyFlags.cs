/*
 * Two bit-flag sets recording what changed on a spline, a public set and a finer internal one,
 * whose members combine with bitwise OR.
 */
using UnityEngine;

namespace BezierSolution
{
	[System.Flags]
	public enum DirtyFlags
	{
		None = 0,
		SplineShapeChanged = 1 << 1,
		NormalsChanged = 1 << 2,		// Flipped normal, normal offset, rotation or scale changes
		ExtraDataChanged = 1 << 3,

		/// <summary>
		/// Equals 2 | 4 | 8 = 14, and bit 0 is never used.
		/// </summary>
		All = SplineShapeChanged | NormalsChanged | ExtraDataChanged
	}

	[System.Flags]
	internal enum InternalDirtyFlags
	{
		None = 0,
		EndPointTransformChange = 1 << 1,
		ControlPointPositionChange = 1 << 2,
		NormalChange = 1 << 3,
		NormalOffsetChange = 1 << 4,
		ExtraDataChange = 1 << 5,

		All = EndPointTransformChange | ControlPointPositionChange | NormalChange | NormalOffsetChange | ExtraDataChange
	}
}
