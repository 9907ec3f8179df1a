/*
 * A Unity component that listens for UDP datagrams on a fixed port. It answers heartbeat packets
 * with a one-byte idle reply and decodes tracking packets into a frame of 52 blend-shape weights,
 * head and camera poses and two eye rotations, which it publishes through a UnityEvent. Start
 * retries the bind once a second until it succeeds. Update then drains pending datagrams each
 * frame, unless LoadingOverlay.IsDisplayed is true, through one byte buffer wrapped by both a
 * reader and a writer. When Settings.SimulateFaceCapture is on, Update also publishes a random
 * frame on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace Brilemex
{
    public sealed class FacialStreamingServer : MonoBehaviour
    {
        /// <summary>
        /// The first byte of every datagram is one of these values, numbered 0, 1 and 2 in
        /// declaration order.
        /// </summary>
        private enum MessageType : byte
        {
            Heartbeat,
            Idle,
            Tracking
        }

        /// <summary>
        /// The struct keeps a reference to the caller's array, not a copy. Frames built from the
        /// shared _blendShapes array therefore show later writes to that array.
        /// </summary>
        public readonly struct FacialFrame
        {
            public IReadOnlyList<float> BlendShapes => blendShapes;
            public Pose HeadPose => headPose;
            public Pose CameraPose => cameraPose;
            public Quaternion LeftEye => leftEye;
            public Quaternion RightEye => rightEye;

            private readonly float[] blendShapes;
            private readonly Pose cameraPose;
            private readonly Pose headPose;
            private readonly Quaternion leftEye;
            private readonly Quaternion rightEye;

            public FacialFrame(float[] blendShapes, Pose headPose, Pose cameraPose, Quaternion leftEye, Quaternion rightEye)
            {
                this.blendShapes = blendShapes;
                this.headPose = headPose;
                this.cameraPose = cameraPose;
                this.leftEye = leftEye;
                this.rightEye = rightEye;
            }

            public override string ToString()
            {
                return $"BlendShapes: [{string.Join(", ", BlendShapes)}], " +
                       $"{nameof(HeadPose)}: {HeadPose}, " +
                       $"{nameof(CameraPose)}: {CameraPose}, " +
                       $"{nameof(LeftEye)}: {LeftEye}, " +
                       $"{nameof(RightEye)}: {RightEye}";
            }
        }

        private const int BufferSize = 8192;
        private const int Port = 12601;
        private readonly float[] _blendShapes = new float[52];
        /// <summary>
        /// Receives and heartbeat replies share this buffer, so sending a reply overwrites the
        /// start of the datagram just read.
        /// </summary>
        private readonly byte[] _buffer = new byte[BufferSize];
        private readonly Socket _listener = new(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        private Pose _cameraPose, _headPose;
        private Quaternion _leftEye, _rightEye;
        /// <summary>
        /// ReceiveFrom replaces this with each sender's address, so a heartbeat reply goes to the
        /// sender of that heartbeat.
        /// </summary>
        private EndPoint _remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
        private readonly UnityEvent<FacialFrame> _onReceived = new();
        /// <summary>
        /// Static, so the value is shared by every instance; OnDestroy sets it back to false.
        /// </summary>
        public static bool IsBound { get; private set; }
        public UnityEvent<FacialFrame> FrameReceived => _onReceived;
        private BinaryReader _reader;
        private BinaryWriter _writer;

        private void OnApplicationQuit()
        {
            _listener.Dispose();
            _reader.Dispose();
            _writer.Dispose();
        }

        private void OnDestroy()
        {
            IsBound = false;
            _listener.Dispose();
            _reader.Dispose();
            _writer.Dispose();
        }

        /// <summary>
        /// Runs as a coroutine. ReuseAddress is set before Bind, and a failed bind waits one second
        /// and tries again until IsBound is true.
        /// </summary>
        private IEnumerator Start()
        {
            _reader = new BinaryReader(new MemoryStream(_buffer));
            _writer = new BinaryWriter(new MemoryStream(_buffer));
            _listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            while (!IsBound)
            {
                try
                {
                    _listener.Bind(new IPEndPoint(IPAddress.Any, Port));
                    IsBound = true;
                }
                catch (SocketException)
                {
                }

                if (!IsBound)
                {
                    yield return new WaitForSeconds(1);
                }
            }
        }

        private void Update()
        {
            if (LoadingOverlay.IsDisplayed)
            {
                return;
            }

            if (!IsBound)
            {
                return;
            }

            // Reading Available throws ObjectDisposedException once OnDestroy or OnApplicationQuit
            // has disposed the socket, so this probe ends the frame early instead of entering the
            // loop.
            try
            {
                _ = _listener.Available;
            }
            catch (ObjectDisposedException)
            {
                return;
            }

            while (_listener.Available > 0)
            {
                _listener.ReceiveFrom(_buffer, 0, BufferSize, SocketFlags.None, ref _remoteEndPoint);
                // Each datagram is written at the start of the buffer, so the reader rewinds to
                // offset 0 before parsing it.
                _reader.BaseStream.Seek(0, SeekOrigin.Begin);
                var messageType = (MessageType)_reader.ReadByte();
                switch (messageType)
                {
                    case MessageType.Heartbeat:
                        // Rewinding makes the reply a single byte: after writing it the stream
                        // Position is 1, which SendTo uses as the length.
                        _writer.Seek(0, SeekOrigin.Begin);
                        _writer.Write((byte)MessageType.Idle);
                        _writer.Flush();
                        _listener.SendTo(_buffer, (int)_writer.BaseStream.Position, SocketFlags.None,
                            _remoteEndPoint);
                        break;
                    // Unknown type bytes and Idle packets are ignored.
                    default:
                        break;
                    case MessageType.Idle:
                        break;
                    case MessageType.Tracking:
                    {
                        // After the type byte, a tracking packet holds 52 + 7 + 7 + 4 + 4 = 74
                        // floats. At 4 bytes each that is 296 bytes, so 297 bytes with the type
                        // byte, read as little-endian singles.
                        for (var i = 0; i < _blendShapes.Length; i++)
                        {
                            _blendShapes[i] = _reader.ReadSingle();
                        }

                        // Each pose is read as position x, y, z, then rotation x, y, z, w.
                        _headPose.position.x = _reader.ReadSingle();
                        _headPose.position.y = _reader.ReadSingle();
                        _headPose.position.z = _reader.ReadSingle();
                        _headPose.rotation.x = _reader.ReadSingle();
                        _headPose.rotation.y = _reader.ReadSingle();
                        _headPose.rotation.z = _reader.ReadSingle();
                        _headPose.rotation.w = _reader.ReadSingle();
                        _cameraPose.position.x = _reader.ReadSingle();
                        _cameraPose.position.y = _reader.ReadSingle();
                        _cameraPose.position.z = _reader.ReadSingle();
                        _cameraPose.rotation.x = _reader.ReadSingle();
                        _cameraPose.rotation.y = _reader.ReadSingle();
                        _cameraPose.rotation.z = _reader.ReadSingle();
                        _cameraPose.rotation.w = _reader.ReadSingle();
                        _leftEye.x = _reader.ReadSingle();
                        _leftEye.y = _reader.ReadSingle();
                        _leftEye.z = _reader.ReadSingle();
                        _leftEye.w = _reader.ReadSingle();
                        _rightEye.x = _reader.ReadSingle();
                        _rightEye.y = _reader.ReadSingle();
                        _rightEye.z = _reader.ReadSingle();
                        _rightEye.w = _reader.ReadSingle();
                        // Listeners receive a frame whose BlendShapes is the shared array, which
                        // the next packet or simulation step overwrites.
                        _onReceived.Invoke(new FacialFrame(_blendShapes, _headPose, _cameraPose, _leftEye, _rightEye));
                        break;
                    }
                }
            }

            // Runs after the receive loop, so in the same frame it overwrites the received values
            // and raises a second event.
            if ((bool)Settings.SimulateFaceCapture)
            {
                for (var i = 0; i < _blendShapes.Length; i++)
                {
                    _blendShapes[i] = Random.value * 100;
                }

                // onUnitSphere gives positions of length 1, and Random.value * 100 gives weights
                // from 0 to 100.
                _headPose.position = Random.onUnitSphere;
                _headPose.rotation = Random.rotation;
                _cameraPose.position = Random.onUnitSphere;
                _cameraPose.rotation = Random.rotation;
                _leftEye = Random.rotation;
                _rightEye = Random.rotation;
                _onReceived.Invoke(new FacialFrame(_blendShapes, _headPose, _cameraPose, _leftEye, _rightEye));
            }
        }
    }
}
