/*
 * Wraps a binary socket channel in a stateful session that reads a skeleton rig when constructed
 * and then exchanges commands, poses, curves and clips with the peer. Two flags gate every call,
 * Connected and CommandInProgress. BeginCommand opens a command, ReceiveAnimation and SendRigPose
 * need one open, and EndCommand closes it. The other sends and keep-alives need no command open. A
 * failed stream call marks the session disconnected and is usually rethrown as ProtocolException,
 * so later calls throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Brilemex.AnimationIO
{
	public sealed class ControlSession : IDisposable
	{
		/// <summary>
		/// Passed to ReadSkeletonRig during construction, before any command can be sent.
		/// </summary>
		private const int ProtocolVersion = 6;

		private readonly SocketBinaryChannel Stream;

		/// <summary>
		/// True from BeginCommand until EndCommand; it decides which send methods are allowed.
		/// </summary>
		private bool CommandInProgress = false;

		private readonly DccRig ConnectedRig;

		/// <summary>
		/// Restarted after each successful stream call and in EndCommand, so it measures idle time
		/// for MaybeSendKeepAlive.
		/// </summary>
		private readonly Stopwatch TimeSinceLastCommand = new Stopwatch();

		public ControlSession(SocketBinaryChannel stream)
		{
			Stream = stream;

			try
			{
				ConnectedRig = BrilemexStreamExtensions.ReadSkeletonRig(Stream, ProtocolVersion);

				TimeSinceLastCommand.Restart();
			}
			catch (Exception exception)
			{
				Connected = false;

				// ConnectionFatalException is rethrown as it is; any other failure while reading
				// the rig is wrapped in ProtocolException.
				throw exception as ConnectionFatalException ?? new ProtocolException(null, exception);
			}
		}

		public DccRig Rig
		{
			get
			{
				return ConnectedRig;
			}
		}

		public bool Connected
		{
			get;
			private set;
		} = true;

		public void BeginCommand(int commandCode, bool flag = true)
		{
			if (!Connected)
			{
				throw new InvalidOperationException();
			}

			// Set before the header is written, so it stays true if the write throws.
			CommandInProgress = true;

			try
			{
				BrilemexStreamExtensions.WriteHeader(Stream, commandCode, flag);

				TimeSinceLastCommand.Restart();
			}
			catch (Exception exception)
			{
				Connected = false;

				throw new ProtocolException(null, exception);
			}
		}

		public void Close()
		{
			// Closing is refused while a command is open; call EndCommand first.
			if (CommandInProgress)
			{
				throw new InvalidOperationException();
			}

			if (Connected)
			{
				try
				{
					BrilemexStreamExtensions.WriteTrailer(Stream);

					Stream.ShutdownBoth();
				}
				finally
				{
					// Runs even if the trailer or shutdown throws, so the session ends up
					// disconnected either way; that exception is not wrapped.
					Connected = false;
				}
			}
		}

		public void Dispose()
		{
			// Dispose checks neither Connected nor CommandInProgress. It always attempts the
			// trailer and shutdown, and the stream is disposed in every case.
			Rig.Dispose();

			try
			{
				BrilemexStreamExtensions.WriteTrailer(Stream);

				Stream.ShutdownBoth();
			}
			catch
			{
				// If we can't talk over the stream then it must be already broken or will break when disposed.
			}
			finally
			{
				Stream.Dispose();
			}
		}

		public void EndCommand()
		{
			if (!Connected)
			{
				throw new InvalidOperationException();
			}

			if (!CommandInProgress)
			{
				throw new InvalidOperationException();
			}

			// EndCommand does no stream I/O; it only resets the idle timer and clears the flag.
			TimeSinceLastCommand.Restart();

			CommandInProgress = false;
		}

		public CurveFitting.BoneTrackBuffer ReceiveAnimation(DccRig rig)
		{
			if (!Connected)
			{
				throw new InvalidOperationException();
			}

			if (!CommandInProgress)
			{
				throw new InvalidOperationException();
			}

			try
			{
				return BrilemexStreamExtensions.ToAnimationAsset(Stream, rig);
			}
			catch (Exception exception)
			{
				Connected = false;

				throw new ProtocolException(null, exception);
			}
		}

		public void MaybeSendKeepAlive()
		{
			if (!Connected)
			{
				throw new InvalidOperationException();
			}

			// Pings only when idle and no command is open: 301 ms since the last exchange sends
			// one, while exactly 300 ms does not.
			if (TimeSinceLastCommand.ElapsedMilliseconds > 300 && !CommandInProgress)
			{
				SendKeepAlive();
			}
		}

		public void SendKeepAlive()
		{
			if (!Connected)
			{
				throw new InvalidOperationException();
			}

			if (CommandInProgress)
			{
				throw new InvalidOperationException();
			}

			try
			{
				// The keep-alive is carried out by ExpectAcknowledge on the stream.
				BrilemexStreamExtensions.ExpectAcknowledge(Stream);

				TimeSinceLastCommand.Restart();
			}
			catch (Exception exception)
			{
				Connected = false;

				throw new ProtocolException(null, exception);
			}
		}

		public void SendFrameIndex(int frame)
		{
			if (!Connected)
			{
				throw new InvalidOperationException();
			}

			if (CommandInProgress)
			{
				throw new InvalidOperationException();
			}

			try
			{
				BrilemexStreamExtensions.WriteFrameIndex(Stream, frame);

				TimeSinceLastCommand.Restart();
			}
			catch (Exception exception)
			{
				Connected = false;

				throw new ProtocolException(null, exception);
			}
		}

		public void SendAnimationCurveCommand(string animationName, IReadOnlyList<(string, UnityEngine.Keyframe[])> curves)
		{
			if (!Connected)
			{
				throw new InvalidOperationException();
			}

			if (CommandInProgress)
			{
				throw new InvalidOperationException();
			}

			try
			{
				BrilemexStreamExtensions.WriteCurveSet(Stream, animationName, curves);

				TimeSinceLastCommand.Restart();
			}
			catch (Exception exception)
			{
				Connected = false;

				throw new ProtocolException(null, exception);
			}
		}

		public void SendAnimationClip(DccRig rig, string clipName, CurveRetargeter retargeter)
		{
			if (!Connected)
			{
				throw new InvalidOperationException();
			}

			if (CommandInProgress)
			{
				throw new InvalidOperationException();
			}

			try
			{
				BrilemexStreamExtensions.WriteAnimationClip(Stream, rig, clipName, retargeter);

				TimeSinceLastCommand.Restart();
			}
			catch (Exception exception)
			{
				Connected = false;

				throw new ProtocolException(null, exception);
			}
		}

		public void SendRigPose(DccRig rig)
		{
			if (!Connected)
			{
				throw new InvalidOperationException();
			}

			// Unlike the other send methods, a rig pose must be sent inside an open command.
			if (!CommandInProgress)
			{
				throw new InvalidOperationException();
			}

			try
			{
				BrilemexStreamExtensions.WriteRigPose(Stream, rig);

				TimeSinceLastCommand.Restart();
			}
			catch (Exception exception)
			{
				Connected = false;

				throw new ProtocolException(null, exception);
			}
		}

		public void SendFlaggedRigPose(DccRig rig, bool flag)
		{
			if (!Connected)
			{
				throw new InvalidOperationException();
			}

			// The flagged pose is the reverse case: it is rejected while a command is open.
			if (CommandInProgress)
			{
				throw new InvalidOperationException();
			}

			try
			{
				BrilemexStreamExtensions.WriteFlaggedRigPose(Stream, rig, flag);

				TimeSinceLastCommand.Restart();
			}
			catch (Exception exception)
			{
				Connected = false;

				throw new ProtocolException(null, exception);
			}
		}
	}

	/// <summary>
	/// Thrown with a null message, so the underlying stream error is found in InnerException.
	/// </summary>
	public class ProtocolException : Exception
	{
		public ProtocolException()
		{
		}

		public ProtocolException(string message) : base(message)
		{
		}

		public ProtocolException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
