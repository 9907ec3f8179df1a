/*
 * Drives a preview of a retargeted rig pose on the DCC side of a connection managed by a
 * ControlServer, tracking Previewing and Connected in StateCell values. The constructor subscribes
 * OnConnect and OnConnectionLost to the server, so the held DccRig and the Connected flag follow
 * its events. UpdateSettings routes to CommitSettings or UndoSettings. CommitSettings sets
 * Previewing before calling TriggerPreview, because EnablePreviewSettings does nothing unless
 * Previewing is already true. Each failure path shows a notification and resets Previewing to
 * false.
 */
using System;
using System.Numerics;

namespace Brilemex.AnimationIO
{
    public sealed class ClipFilter : IDisposable
    {
        public event Action ConnectionEstablished;
        public event Action ConnectionLost;

        private readonly StateCell<bool> _previewing = new StateCell<bool>(false, null, "ExternalDccRig.Previewing");

        private readonly StateCell<bool> _connected = new StateCell<bool>(false, null, "ExternalDccRig.Connected");

        private readonly ControlServer _connectionManager = new ControlServer();

        private HumanoidIkRig _rig;

        private DccRig _connection;

        public ControlServer ConnectionManager
        {
            get { return _connectionManager; }
        }

        public HumanoidIkRig Rig
        {
            get => _rig;
            set => _rig = value;
        }

        /// <summary>
        /// Set only in OnConnect, and OnConnectionLost does not clear it, so after a disconnect it
        /// still holds the last connection.
        /// </summary>
        public DccRig Connection
        {
            get => _connection;
            private set => _connection = value;
        }

        public bool Previewing
        {
            get => _previewing.Value;
            set => _previewing.Value = value;
        }

        public bool Connected
        {
            get => _connected.Value;
            set => _connected.Value = value;
        }

        public ClipFilter()
        {
            ConnectionManager.ConnectionEstablished += OnConnect;
            ConnectionManager.ConnectionLost += OnConnectionLost;
        }

        public void Dispose()
        {
            ConnectionManager.Dispose();
            Connection?.Dispose();
        }

        /// <summary>
        /// A true argument commits and sends a preview, and false only clears Previewing.
        /// </summary>
        public void UpdateSettings(bool wasEnabled)
        {
            if (wasEnabled)
                CommitSettings();
            else
                UndoSettings();
        }

        public void CommitSettings()
        {
            // This check runs before Previewing is set, so a missing session never turns the flag
            // on.
            if (ConnectionManager.Session == null)
            {
                UI.Notification("Failed to preview in DCC: Connection lost.");
                Previewing = false;
                return;
            }

            try
            {
                // This must come before TriggerPreview, since EnablePreviewSettings returns at
                // once while Previewing is false.
                Previewing = true;
                TriggerPreview();
            }
            catch (ProtocolException)
            {
                UI.Notification("Failed to preview in DCC: Connection lost.");
                Previewing = false;
            }
        }

        public void UndoSettings()
        {
            Previewing = false;
        }

        public void TriggerPreview()
        {
            EnablePreviewSettings(true);
        }

        /// <summary>
        /// The checks run in order: rig first, then session and connection. Retarget sits outside
        /// the try, so a ProtocolException it throws reaches the caller, such as the catch in
        /// CommitSettings. The flag a goes unchanged to SendFlaggedRigPose, and TriggerPreview
        /// always passes true.
        /// </summary>
        public void EnablePreviewSettings(bool a)
        {
            if (Previewing)
            {
                if (Rig == null)
                {
                    UI.Notification("Failed to preview in DCC: No rig selected.");
                    Previewing = false;
                    return;
                }

                if (ConnectionManager.Session == null || Connection == null)
                {
                    UI.Notification("Failed to preview in DCC: Connection lost.");
                    Previewing = false;
                    return;
                }

                Connection.Retarget(Rig, RecordingFlags.Default);

                try
                {
                    ConnectionManager.Session.SendFlaggedRigPose(Connection, a);
                }
                catch (ProtocolException)
                {
                    UI.Notification("Failed to preview in DCC: Connection lost.");
                    Previewing = false;
                }
            }
        }

        /// <summary>
        /// Disposes the previous DccRig before replacing it, so only the newest connection stays
        /// held.
        /// </summary>
        private void OnConnect(DccRig connection)
        {
            Connection?.Dispose();
            Connection = connection;
            Connected = true;
            ConnectionEstablished?.Invoke();
        }

        /// <summary>
        /// Previewing is cleared before Connected goes false and before ConnectionLost listeners
        /// run.
        /// </summary>
        private void OnConnectionLost()
        {
            if (Previewing)
                UndoSettings();
            Connected = false;
            ConnectionLost?.Invoke();
        }
    }
}
