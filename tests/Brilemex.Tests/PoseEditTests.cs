using System.Collections.Generic;
using System.Linq;
using Brilemex;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests
{
    /// <summary>
    /// Pose editing: the edit carried into the clip's pose offset, and the editor's handles.
    /// </summary>
    [Collection("CurrentProject")]
    public sealed class PoseEditTests
    {
        [Fact]
        public void AnEditThatRaisesTheHipsRaisesTheRootOffset()
        {
            var captured = new HumanPoseSnapshot();
            var shown = new HumanPoseSnapshot();
            captured.Positions[0] = Vector3.zero;
            shown.Positions[0] = new Vector3(0f, 0.1f, 0f);

            // A whole-body edit (the spine grabbed) on the preview, and a key edit of the pose.
            var edit = PoseEdit.ApplyPoseEdit(captured, shown, HumanPoseOffset.Identity, PoseEdit.ExpandBones(new[] { HumanBodyBones.Spine }), out _);
            Assert.Equal(0.1f, edit.RootPosition.y, 4);
            Assert.Equal(0.1f, HumanPoseOffset.Difference(captured, shown).RootPosition.y, 4);
        }

        [Fact]
        public void DisposingThePoseEditorRemovesItsHandles()
        {
            var editor = new PoseEditor(new List<HumanBodyBones>());
            var handles = editor.Gizmos.Values.Select(g => g.gameObject).ToList();
            editor.Dispose();
            PlayerLoop.RunFrame();
            Assert.All(handles, h => Assert.False(h));
        }
    }
}
