using System;
using System.Net;
using System.Net.Sockets;
using Brilemex;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests
{
    /// <summary>The task runner freeing its slot, and the facial stream server binding again after a reload.</summary>
    public sealed class MendshostsTests
    {
        private sealed class FittingTask : ILoadingTask
        {
            public bool Disposed;
            public event Action Finished;
            public bool HasFinished => false;
            public void Update() { }
            public void Dispose() => Disposed = true;
            public void Cancel() { }
        }

        [Fact]
        public void CancellingTheRunningTaskByName_FreesTheSlotAndClosesTheOverlay()
        {
            // A clip takes its own fitting task off the runner this way, also when it is the one running.
            var runner = new TaskRunner();
            var task = new FittingTask();
            runner.StartTask(task);

            runner.CancelTask(task);

            Assert.True(task.Disposed);
            Assert.False(runner.IsTaskRunning);
            Assert.False(LoadingOverlay.IsDisplayed);
        }

        [Fact]
        public void AFacialServerStartedAfterTheFirstIsDestroyed_AnswersAHeartbeat()
        {
            // As on a scene reload: the first server binds the port, is destroyed, and a new one starts.
            var first = new GameObject("Facial").AddComponent<FacialStreamingServer>();
            PlayerLoop.RunFrame();
            Assert.True(FacialStreamingServer.IsBound);
            UnityEngine.Object.DestroyImmediate(first.gameObject);
            var second = new GameObject("Facial").AddComponent<FacialStreamingServer>();
            PlayerLoop.RunFrame();

            using var phone = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            phone.Send(new byte[] { 0 }, 1, new IPEndPoint(IPAddress.Loopback, 12601)); // a heartbeat
            for (var frame = 0; frame < 50 && phone.Available == 0; frame++)
            {
                System.Threading.Thread.Sleep(10);
                PlayerLoop.RunFrame();
            }
            UnityEngine.Object.DestroyImmediate(second.gameObject);
            Assert.Equal(1, phone.Available); // the Idle reply
        }
    }
}
