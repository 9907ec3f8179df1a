/*
 * Adds an IsValid flag to IDisposable to show whether the resource is usable.
 */
using System;
using System.Numerics;
using UnityEngine;

namespace Brilemex
{
    public interface IDisposableResource : IDisposable
    {
        bool IsValid { get; }
    }
}
