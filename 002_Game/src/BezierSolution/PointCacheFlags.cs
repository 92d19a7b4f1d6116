/*
 * Bit flags choosing which per-point values to cache; All ORs the five bits together, giving 2 + 4
 * + 8 + 16 + 32 = 62.
 */
using System;
using UnityEngine;

namespace BezierSolution
{
	[Flags]
	public enum PointCacheFlags
	{
		None = 0,
		Positions = 1 << 1,
		Normals = 1 << 2,
		Tangents = 1 << 3,
		Bitangents = 1 << 4,
		ExtraDatas = 1 << 5,

		All = Positions | Normals | Tangents | Bitangents | ExtraDatas
	}
}
