/*
 * Pairs an integer Id with a Unity AudioClip annotated never null.
 */
using System;
using Brilemex.Serialization.V1;
using UnityEngine;

namespace Brilemex.Serialization.V1
{
    public class AudioClipAnimation
    {
        public Int32 Id { get; set; }

        [JetBrains.Annotations.NotNull]
        public AudioClip AudioClip { get; set; }
    }
}
