/*
 * Plain data for annotating points frame by frame. CrayonState holds the list of tracked objects
 * along with selection indices, the active tool, playback and step/status fields. Each
 * TrackedObject owns one Frame per frame. Each Frame holds CrayonPoints, and each point stores a
 * type, a normalized position and an initial flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
  public readonly struct CrayonPoint
  {
    public CrayonPoint(CrayonPointType type, Vector2 normalizedPosition, bool initial)
    {
      Type = type;
      NormalizedPosition = normalizedPosition;
      Initial = initial;
    }

    public bool Initial { get; }

    public Vector2 NormalizedPosition { get; }

    public CrayonPointType Type { get; }
  }

  public sealed class CrayonState
  {
    public CrayonState(Func<CrayonState, string> currentTimestamp)
    {
      // Wrapping the callback binds it to this instance. Callers then get the timestamp with no
      // argument, while the supplied function can still read the whole state.
      CurrentTimestamp = () => currentTimestamp(this);
    }

    public List<TrackedObject> Objects { get; } = new List<TrackedObject>();

    /// <summary>
    /// This and the other index fields below start at -1, outside any list index, until they are
    /// assigned.
    /// </summary>
    public int ActiveObject { get; set; } = -1;

    public CrayonPointType ActiveTool { get; set; } = CrayonPointType.Expand;

    public int CalibrationFrame { get; set; } = -1;

    public int CalibrationObject { get; set; } = -1;

    public int FrameBeforeSegmentation { get; set; } = -1;

    public int InitialFrame { get; set; } = -1;

    public Func<string> CurrentTimestamp { get; }

    public int CurrentFrame { get; set; }

    public bool Playing { get; set; }

    public CrayonStatus Status { get; set; }

    public CrayonStep Step { get; set; }

    public sealed class Frame
    {
      public List<CrayonPoint> Points { get; } = new List<CrayonPoint>();
    }

    public sealed class TrackedObject
    {
      public TrackedObject(int id, int frameCount)
      {
        ID = id;
        Frames = new Frame[frameCount];

        // Every slot gets an empty Frame, so Frames[i].Points can be used at once. A frameCount of
        // zero gives an empty array, and a negative one throws.
        for (var i = 0; i < frameCount; i++)
        {
          Frames[i] = new Frame();
        }
      }

      public Frame[] Frames { get; }

      public int ID { get; }
    }
  }
}
