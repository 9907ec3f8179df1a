/*
 * Turns a timeline track's Sampling flag on or off by track index, and can undo it.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex
{
	public sealed class TrackToggleAction : IUndoableAction
	{
		readonly int  TargetTrack;
		readonly bool Enabled;
		
		public TrackToggleAction(int trackIndex, bool enabled)
		{
			TargetTrack = trackIndex;
			Enabled     = enabled;
		}
		
		/// <summary>
		/// The current Sampling value is read and its negation is stored, so Execute flips the flag
		/// and Undo writes the original value back.
		/// </summary>
		public static TrackToggleAction Create([NotNull] TimelineController p, [NotNull] TimelineTrack track)
			=> 
				new TrackToggleAction(p.Tracks.IndexOf(track), !track.Sampling);
		
		public void Execute(CurrentProject project)
		{
			project.Model.Tracks[TargetTrack].Sampling = Enabled;
			project.Timeline.SeekCurrentNoAdvance();
		}
		
		public void Undo(CurrentProject project)
		{
			project.Model.Tracks[TargetTrack].Sampling = !Enabled;
			project.Timeline.SeekCurrentNoAdvance();
		}
	}
}
