/*
 * A view of video playback state: current time, playing, settable buffering, a Sought event and a
 * nullable VideoMocap skeleton.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Conditional = System.Diagnostics.ConditionalAttribute;
using Object = UnityEngine.Object;

namespace Brilemex
{
    public interface IVideoPlayback
    {
        float CurrentTime { get; }

        bool Playing { get; }

        bool Buffering { get; set; }

        event Action Sought;

        Skeleton? VideoMocap { get; }
    }
}
