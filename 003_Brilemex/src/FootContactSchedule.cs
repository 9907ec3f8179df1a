/*
 * Holds left and right foot contact samples, keeping each list sorted by Time after construction
 * and after every addition, and converts to and from FootContactAnimation. ToggleState picks the
 * foot: Off is left and On is right. ExcludeRange works on a clone, so the original is left
 * untouched. For each foot it cuts the samples inside a time window and merges in another
 * schedule's samples.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace Brilemex
{
    public sealed class FootContactSchedule
    {
        [NotNull, ItemNotNull]
        private readonly TrackedList2<FootContactSample> leftContacts;

        [NotNull, ItemNotNull]
        private readonly TrackedList2<FootContactSample> rightContacts;

        public IReadOnlyList<FootContactSample> LeftContacts => leftContacts;

        public IReadOnlyList<FootContactSample> RightContacts => rightContacts;

        /// <summary>
        /// Gives the latest contact time over both feet. An empty side contributes 0 because Max on
        /// an empty sequence would throw, so an empty schedule has duration 0.
        /// </summary>
        public float Duration
        {
            get
            {
                return Mathf.Max(leftContacts.Count > 0 ? leftContacts.Max(c => c.Time) : 0, rightContacts.Count > 0 ? rightContacts.Max(c => c.Time) : 0);
            }
        }

        public FootContactSchedule() : this(new List<FootContactSample>(), new List<FootContactSample>())
        {
        }

        /// <summary>
        /// Both incoming lists are sorted by Time here, and ExcludeRange relies on that order.
        /// </summary>
        public FootContactSchedule(List<FootContactSample> left, List<FootContactSample> right)
        {
            leftContacts = new TrackedList2<FootContactSample>(left);
            SortByTime(leftContacts);
            rightContacts = new TrackedList2<FootContactSample>(right);
            SortByTime(rightContacts);
        }

        public void AddContact(ToggleState foot, FootContactSample contact)
        {
            // Any value other than Off goes to the right foot here, whereas the indexer throws for
            // values other than Off and On.
            var contacts = foot == ToggleState.Off ? leftContacts : rightContacts;
            contacts.Add(contact);
            SortByTime(contacts);
        }

        public void AddContacts(ToggleState foot, IReadOnlyList<FootContactSample> newContacts)
        {
            var contacts = foot == ToggleState.Off ? leftContacts : rightContacts;
            contacts.AddRange(newContacts);
            SortByTime(contacts);
        }

        /// <summary>
        /// ToList copies each side, so the clone's lists are separate from this schedule's lists.
        /// </summary>
        public FootContactSchedule Clone() => new FootContactSchedule(leftContacts.ToList(), rightContacts.ToList());

        public FootContactSchedule ExcludeRange(float start, float end, FootContactSchedule other)
        {
            var result = Clone();
            for (var foot = ToggleState.Off; foot <= ToggleState.On; foot++)
            {
                var contacts = foot == ToggleState.Off ? result.leftContacts : result.rightContacts;
                // Because the list is sorted, samples inside [start, end) form one contiguous run,
                // so removing from the first match to the last drops exactly those samples. For
                // example, times 0, 1, 2, 3 with window [1, 3) give first 1 and last 2, which
                // leaves 0 and 3.
                var first = -1;
                var last = -1;
                for (var i = 0; i < contacts.Count; i++)
                {
                    var sample = contacts[i];
                    if (sample.Time >= start && sample.Time < end)
                    {
                        if (first == -1)
                        {
                            first = i;
                        }

                        last = i;
                    }
                }

                if (first != -1 && last != -1)
                {
                    contacts.RemoveRange(first, last - first + 1);
                }

                // Every one of other's samples for this foot is merged in, not only those inside
                // the window, and AddContacts sorts the list again.
                result.AddContacts(foot, other[foot]);
            }

            return result;
        }

        private static void SortByTime([NotNull] TrackedList2<FootContactSample> contacts)
        {
            contacts.Sort((x, y) => x.Time.CompareTo(y.Time));
        }

        public FootContactAnimation ToAnimation() => new FootContactAnimation { Left = leftContacts.Select(f => f.ToFootContact()).ToList(), Right = rightContacts.Select(f => f.ToFootContact()).ToList() };

        public static FootContactSchedule FromAnimation(FootContactAnimation animation) => new FootContactSchedule(animation.Left.Select(FootContactSample.FromFootContact).ToList(), animation.Right.Select(FootContactSample.FromFootContact).ToList());

        public IReadOnlyList<FootContactSample> this[ToggleState foot]
        {
            get
            {
                switch (foot)
                {
                    case ToggleState.Off:
                        return LeftContacts;

                    case ToggleState.On:
                        return RightContacts;

                    default:
                        throw new System.ArgumentOutOfRangeException(nameof(foot), foot, null);
                }
            }
        }
    }
}
