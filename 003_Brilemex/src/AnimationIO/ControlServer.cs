/*
 * Accepts one TCP control connection at a time on a fixed port and services it from an Update call
 * polled once per frame. The constructor binds and starts an asynchronous accept. Update retries a
 * failed bind after two seconds of unscaled time, turns a completed accept into a ControlSession
 * over a SocketBinaryChannel, sends keep-alives while connected, and drops a dead session.
 * DropConnection starts a new accept, so the server keeps listening after each client, and
 * subscribers learn of each session through the two events.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

namespace Brilemex.AnimationIO
{
    public sealed class ControlServer : IDisposable
    {
        /// <summary>
        /// Every local interface listens on this port, because StartListening binds it with
        /// IPAddress.Any.
        /// </summary>
        const int Port = 11183;

        readonly Socket listener;
        Task<Socket> pendingAccept;
        /// <summary>
        /// Seconds left before the next bind attempt. It is set to 2 when a bind fails and counted
        /// down only while the listener is unbound.
        /// </summary>
        float bindRetryTimer;

        Action<DccRig> connectionEstablished;
        Action connectionLost;

        ControlSession session;

        public
        ControlServer()
        {
            listener =
                new Socket(SocketType.Stream, ProtocolType.Tcp);
            // Address reuse is set before the first bind so the port can be bound again while an
            // earlier socket on it is still closing.
            listener.SetSocketOption(
                SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

            StartListening();
        }

        public event Action<DccRig>
        ConnectionEstablished
        { add => connectionEstablished += value;
          remove => connectionEstablished -= value; }

        public event Action ConnectionLost
        { add => connectionLost += value;
          remove => connectionLost -= value; }

        public ControlSession Session
        { get => session;
          private set => session = value; }

        public void
        Dispose()
        {
            listener.Dispose();
            Session?.Dispose();
        }

        /// <summary>Service the connection.</summary>
        public void
        Update()
        {
            // Not bound yet, retry binding after a delay.
            if (!listener.IsBound) {
                // Unscaled time keeps the retry delay in real seconds even when game time is
                // paused or slowed.
                bindRetryTimer -= Time.unscaledDeltaTime;
                if (bindRetryTimer <= 0) {
                    StartListening();
                }
                return;
            }

            // Service connection data.
            if (Session != null) {
                // Process incoming data while the connection is alive.
                if (Session.Connected) {
                    try {
                        Session.MaybeSendKeepAlive();
                    }
                    catch (Exception exception) {
                        Debug.LogException(exception);
                        UI.Notification("Lost DCC connection");
                    }
                }

                // Drop the connection if it is no longer alive.
                if (!Session.Connected) {
                    DropConnection();
                    return;
                }
            }

            // Check for a new connection.
            else {
                // The pattern is false while no accept exists (null) or it is still running, so
                // Update returns without blocking and Result below never waits.
                if (pendingAccept is {IsCompleted: true}) {
                    try {
                        var socket = pendingAccept.Result;
                        // The 45000 ms send and receive timeouts make a stalled peer fail a
                        // blocking call instead of waiting indefinitely.
                        socket.ReceiveTimeout = 45000;
                        socket.SendTimeout = 45000;

                        Session = new ControlSession(
                            new SocketBinaryChannel(socket));
                        // Clearing the task here means no other client is accepted until
                        // DropConnection starts another accept.
                        pendingAccept = null;

                        connectionEstablished?.Invoke(
                            Session.Rig);
                    }
                    catch (Exception exception) {
                        // A failed accept surfaces through Result. If the event handler threw,
                        // DropConnection also closes the session already created, and then it
                        // resumes accepting.
                        Debug.LogException(exception);
                        DropConnection();
                        if (exception is ConnectionFatalException) {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>Bind and wait for an incoming connection.</summary>
        void
        StartListening()
        {
            try {
                listener.Bind(new IPEndPoint(IPAddress.Any, Port));
                listener.Listen(1);
                // With a backlog of one, the accepted socket is picked up later when Update polls
                // this task.
                pendingAccept = listener.AcceptAsync();
            }
            catch (SocketException exception) {
                // To avoid a fatal exception loop nothing outside this function should bind or listen
                // without going through this function first.
                Debug.LogException(exception);
                // Update tries binding again after two seconds.
                bindRetryTimer = 2f;
            }
        }

        /// <summary>Drop the connection but remain listening.</summary>
        void
        DropConnection()
        {
            try {
                // Close runs first. The finally block still disposes and clears the session,
                // raises ConnectionLost and restarts the accept even when Close throws, after
                // which that exception propagates.
                Session?.Close();
            }
            finally {
                Session?.Dispose();
                Session = null;

                connectionLost?.Invoke();

                // Start listening for next connection.
                pendingAccept = listener.AcceptAsync();
            }
        }
    }
}
