/*
 * Chooses which of two child builders to attach by reading a predicate, held in a DerivedCell,
 * when Attach is called. The chosen builder creates the element. When the predicate is false and
 * there is no false branch, a hidden empty placeholder fills the slot instead. Dispose releases
 * the cell and both builders.
 */
using System;
using UnityEngine;

namespace Brilemex.Panels
{
    /// <summary>
    /// Resolves the element using values collected from evaluation of relevant predicates during an update.
    /// </summary>
    public class ConditionalPanel : IPanelBuilder, IDisposable
    {
        readonly DerivedCell<bool> predicate;
        readonly IPanelBuilder isTrue;
        readonly IPanelBuilder isFalse;

        public ConditionalPanel(Func<bool> predicate, IPanelBuilder isTrue, IPanelBuilder isFalse = null) {
            this.predicate = new(predicate, name: "Computed (Conditional.predicate)");
            this.isTrue = isTrue;
            this.isFalse = isFalse;
        }
        
        public PanelHandle Attach(Transform parent, int siblingIndex) {
            IPanelBuilder e;
            // The value is read once per Attach, so the branch reflects the predicate only as of
            // that call.
            switch(predicate.Value) {
                case true:
                    e = isTrue;
                    break;
                case false when isFalse is not null:
                    e = isFalse;
                    break;
                default:
                    // Reached only when the predicate is false and isFalse is null.
                    e = new EmptyPanel();
                    break;
            }
            
            return e.Attach(parent, siblingIndex);
        }

        public void Dispose() {
            predicate.Dispose();
            isTrue.Dispose();
            isFalse?.Dispose();
        }
        
        public sealed class EmptyPanel : IPanelBuilder, IDisposable
        {
            public PanelHandle Attach(Transform parent, int siblingIndex) {
                GameObject go = new("Empty");
                RectTransform rt = go.AddComponent<RectTransform>();
                // Deactivated so the placeholder holds siblingIndex without being shown.
                rt.gameObject.SetActive(false);
                rt.SetParent(parent, false);
                rt.SetSiblingIndex(siblingIndex);
                return new(rt);
            }
        }
    }
}
