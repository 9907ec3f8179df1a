/*
 * Holds seven state values and raises one shared Changed event whenever any of them is set, so
 * listeners re-read the current values. The event does not say which value changed, and it fires
 * on every assignment, even an unchanged one.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class ObservableState
    {
        /// <summary>
        /// Raised after the field is written, so handlers already see the new value; with no
        /// subscribers nothing happens.
        /// </summary>
        public event System.Action Changed;

        public string Label
        {
            get => label;
            set { label = value; Changed?.Invoke(); }
        }

        public bool IsEnabled
        {
            get => isEnabled;
            set { isEnabled = value; Changed?.Invoke(); }
        }

        public int Level
        {
            get => level;
            set { level = value; Changed?.Invoke(); }
        }

        public bool IsVisible
        {
            get => isVisible;
            set { isVisible = value; Changed?.Invoke(); }
        }

        public bool IsModified
        {
            get => isModified;
            set { isModified = value; Changed?.Invoke(); }
        }

        public bool RunningSegmentation
        {
            get => runningSegmentation;
            set { runningSegmentation = value; Changed?.Invoke(); }
        }

        public int CurrentFrame
        {
            get => currentFrame;
            set { currentFrame = value; Changed?.Invoke(); }
        }

        /// <summary>
        /// These starting values never raise Changed: label empty, enabled and visible true, the
        /// rest zero or false.
        /// </summary>
        private string label = "";
        private bool isEnabled = true;
        private int level;
        private bool isVisible = true;
        private bool isModified;
        private bool runningSegmentation;
        private int currentFrame;
    }
}
