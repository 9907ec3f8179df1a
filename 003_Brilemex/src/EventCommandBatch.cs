/*
 * Splits each clip on an unlocked track that spans the model's current frame, as one undoable
 * batch. A split clip that has neighbors is also unlinked from them. The commands are gathered
 * once in the constructor from the state at that moment. Execute runs them in order and Undo runs
 * them in reverse.
 */
using JetBrains.Annotations;
using System.Collections.Generic;

namespace Brilemex {
    public sealed class EventCommandBatch : IUndoableAction {

        public EventCommandBatch([NotNull] CurrentProject currentProject) {
            var animationFrame = currentProject.Model.CurrentFrame;
            foreach (var track in currentProject.Model.Tracks) {
                if (track.Locked) {
                    continue;
                }
                foreach (var clip in track.Clips) {
                    // The comparisons are strict, so at frame 10 a clip with Begin 5 and EndFrame
                    // 20 is split, but one with Begin 10 or EndFrame 10 is not.
                    if (clip.Begin < animationFrame && clip.EndFrame > animationFrame) {
                        m_list.Add(new SplitClipCommand(animationFrame, track, clip));
                        if (clip.NeighborClips.Count != 0) {
                            m_list.Add(ClipGroupCommand.FromClip(clip));
                        }
                    }
                }
            }
        }

        public void Execute(CurrentProject ctx) {
            for (int i = 0; i < m_list.Count; i++) {
                m_list[i].Execute(ctx);
            }
        }

        public void Undo(CurrentProject ctx) {
            for (int i = m_list.Count - 1; i >= 0; i--) {
                m_list[i].Undo(ctx);
            }
        }

        [NotNull] readonly List<IUndoableAction> m_list = new List<IUndoableAction>();
    }
}
