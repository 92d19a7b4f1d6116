/*
 * Travel modes are numbered implicitly: Once is 0, Loop is 1 and PingPong is 2.
 */
using UnityEngine;


namespace BezierSolution
{
	public enum TravelMode { Once, Loop, PingPong };
}
