/*
 * Identifies a prop by id and path; Upgrade carries both values over from the V7 prop, and
 * SerializedProject.Upgrade applies it to every entry of Props.
 */
using System.IO;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class Prop
    {
        public int Id { get; set; }

        [NotNull]
        public string Path { get; set; }
        
        
        public static Prop Upgrade([NotNull] global::Brilemex.Serialization.V7.Prop old)
            => new Prop
            {
                Id = old.Id,
                Path = old.Path,
            };
    }
}
