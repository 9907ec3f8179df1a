/*
 * Holds the left panel's action buttons, tabs, menu button and tooltip, as assigned in the Unity
 * inspector, and lets other code read them.
 */
using UnityEngine;
using UnityEngine.UI;

#nullable disable

namespace Brilemex
{
    public sealed class LeftSidePanel : MonoBehaviour
    {
        /// <summary>
        /// The private setters mean only this class can replace these references; other code can
        /// only read them.
        /// </summary>
        [SerializeField] private ActionButtonsPanel ctr;
        public ActionButtonsPanel ActionButtons { get => ctr; private set => ctr = value; }
        
        [SerializeField] private LeftSideTabs cts;
        public LeftSideTabs Tabs { get => cts; private set => cts = value; }
        
        [SerializeField] private Button ctt;
        public Button MenuButton { get => ctt; private set => ctt = value; }
        
        [SerializeField] private OnHoverPrefabTooltip ctu;
        public OnHoverPrefabTooltip Tooltip { get => ctu; private set => ctu = value; }
    }
}
