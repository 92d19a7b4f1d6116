// Stand-in for the Spine runtime's Spine.AnimationState: the animation tracks of a skeleton.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

		/// <summary>Sets the animation of a track, replacing what the track played.</summary>
		public TrackEntry SetAnimation( int trackIndex, string animationName, bool loop )
		{
			while( _tracks.Count <= trackIndex )
				_tracks.Add( null );
			TrackEntry entry = new TrackEntry( trackIndex, animationName, loop );
			_tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>Stops every track.</summary>
		public void ClearTracks()
		{
			_tracks.Clear();
		}
	}
}
