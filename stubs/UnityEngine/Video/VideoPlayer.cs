// Stand-in for the Unity engine: UnityEngine.Video (VideoPlayer); it decodes and plays nothing, and Prepare learns only whether the file is there.
using System;
using System.IO;

namespace UnityEngine.Video
{
	public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
	public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }

	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);
		public delegate void ErrorEventHandler(VideoPlayer source, string message);

		public event EventHandler prepareCompleted;
		public event EventHandler seekCompleted;
		public event ErrorEventHandler errorReceived;

		private string m_Url;
		private bool m_Prepared, m_Playing, m_Paused;
		private int m_PrepareFrame = -1;
		private double m_Time;

		public string url { get => m_Url; set { if (m_Url != value) { Stop(); m_Url = value; } } }
		public VideoRenderMode renderMode { get; set; } = VideoRenderMode.CameraFarPlane;
		public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.AudioSource;
		public RenderTexture targetTexture { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool waitForFirstFrame { get; set; } = true;
		public bool skipOnDrop { get; set; } = true;
		public bool isLooping { get; set; }

		// Nothing is decoded, so what a decoder would read from the file stays unknown (zero).
		public ushort audioTrackCount => 0;
		public ulong frameCount => 0;
		public float frameRate => 0f;
		public double length => 0.0;
		public uint width => 0;
		public uint height => 0;
		public long frame { get => 0; set { } }
		public double time { get => m_Time; set { m_Time = Math.Max(0.0, value); if (m_Prepared) seekCompleted?.Invoke(this); } }

		public bool isPrepared { get { Poll(); return m_Prepared; } }
		public bool isPlaying { get { Poll(); return m_Playing && !m_Paused; } }

		private string FilePath()
		{
			if (string.IsNullOrEmpty(m_Url)) return null;
			return Uri.TryCreate(m_Url, UriKind.Absolute, out Uri uri) && uri.IsFile ? uri.LocalPath : m_Url;
		}

		// Preparation ends on a later frame, as in Unity: then prepareCompleted if the file is there, errorReceived if not.
		// A pooled player may be prepared again for the same url; the file is looked at anew each time.
		public void Prepare()
		{
			if (m_PrepareFrame >= 0) return;
			m_Prepared = false;
			m_PrepareFrame = Time.frameCount;
		}

		private void Poll()
		{
			if (m_PrepareFrame < 0 || Time.frameCount <= m_PrepareFrame) return;
			m_PrepareFrame = -1;
			string path = FilePath();
			if (path != null && File.Exists(path))
			{
				m_Prepared = true;
				prepareCompleted?.Invoke(this);
			}
			else
			{
				m_Playing = false;
				errorReceived?.Invoke(this, "Cannot read file " + (path ?? "(none)") + ".");
			}
		}

		public void Play()
		{
			m_Paused = false;
			if (m_Playing) return;
			m_Playing = true;
			if (!m_Prepared) Prepare();
		}

		public void Pause()
		{
			if (!m_Prepared) Prepare();
			m_Paused = true;
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = m_Paused = m_Prepared = false;
			m_PrepareFrame = -1;
			m_Time = 0.0;
		}

		public void StepForward() { if (m_Prepared) m_Paused = true; }
		public void SetDirectAudioMute(ushort trackIndex, bool mute) { }
	}
}
