/*
 * Undoable import of animation takes from a file. Execute loads them through the project and keeps
 * the returned list. Undo removes each of those takes from the project's takes and disposes it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using NotNull = JetBrains.Annotations.NotNullAttribute;
using UnityEngine;

namespace Brilemex
{
    public sealed class ImportTakeCommand : IUndoableAction
    {
        private readonly string _nameOfTake;
        private readonly string _path;
        private List<PlayableTake> _importedTakes;
        
        public ImportTakeCommand([NotNull] string path, [NotNull] string nameOfTake = "")
        {
            _path = path;
            _nameOfTake = nameOfTake;
        }

        public void Execute(CurrentProject project)
        {
            // Undo reads this list, so Undo depends on a prior Execute having set it.
            _importedTakes = project.LoadAnimationsFromFile(_path, _nameOfTake);
        }

        public void Undo(CurrentProject project)
        {
            foreach (PlayableTake take in _importedTakes)
            {
                project.ProjectData.Takes.Remove(take);
                take.Dispose();
            }
            // Cleared so the disposed takes are no longer referenced; a later Execute fills it
            // again.
            _importedTakes = null;
        }
    }
}
