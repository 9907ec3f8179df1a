/*
 * Fills the content transform with one header per hotkey category and one row per key combination,
 * built once in Awake. Rebuild first destroys existing children, then creates headers in enum
 * order. It keeps each header in a dictionary so that every row can be placed right after its
 * category's header by sibling index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    public sealed class HotkeysTab : MonoBehaviour
    {
        [SerializeField] private Transform content;
        [SerializeField] private HotkeyGroup groupPrefab;
        [SerializeField] private HotkeyUI hotkeyPrefab;

        private void Awake()
        {
            Rebuild();
        }

        private void ClearOldGroups()
        {
            foreach (Transform child in content)
            {
                Destroy(child.gameObject);
            }
        }

        private void Rebuild()
        {
            ClearOldGroups();
            
            //  Create a group title for each hotkey group.
            Dictionary<InputHandlers.HotkeyCategory, HotkeyGroup> groupUIs = new();
            // Enum.GetValues yields every category, so the dictionary lookup for a section's
            // category below finds a header.
            foreach (InputHandlers.HotkeyCategory groupId in Enum.GetValues(typeof(InputHandlers.HotkeyCategory)))
            {
                HotkeyGroup ui = Instantiate(groupPrefab, content);
                ui.LabelText.text = groupId.ToString();
                groupUIs.Add(groupId, ui);
            }
            
            //  Create a UI for each hotkey and put them under their respective group.
            foreach (InputHandlers.IHotkeySection group in InputHandlers.hotkeys)
            {
                foreach (InputHandlers.HotkeyEntry hotkey in group.combos)
                {
                    HotkeyUI ui = Instantiate(hotkeyPrefab, content);
                    // Each row is inserted directly after its header, so later rows sit above
                    // earlier ones and a group's combos appear in reverse order of enumeration.
                    ui.transform.SetSiblingIndex(groupUIs[group.category].transform.GetSiblingIndex() + 1);
                    ui.ValueText.text = group.description;
                    ui.KeyText.text = group.category.ToString();
                    ui.DescriptionText.text = "";
                    if (hotkey.control)
                    {
                        ui.DescriptionText.text += "CTRL + ";
                    }

                    if (hotkey.shift)
                    {
                        ui.DescriptionText.text += "Shift + ";
                    }

                    if (hotkey.alt)
                    {
                        ui.DescriptionText.text += "Alt + ";
                    }

                    // A zero key means the combo has modifiers only. With control and shift set,
                    // the text is "CTRL + Shift + ", and the else branch trims the trailing " + "
                    // to give "CTRL + Shift".
                    if (hotkey.key != 0)
                    {
                        string key = hotkey.key.ToString();
                        // Strips the Alpha prefix so a name like Alpha1 is shown as 1.
                        if (key.Contains("Alpha"))
                        {
                            key = key.Replace("Alpha", string.Empty);
                        }
                        ui.DescriptionText.text += key;
                    }
                    else
                    {
                        ui.DescriptionText.text = ui.DescriptionText.text.Remove(ui.DescriptionText.text.Length - 3, 3);
                    }

                    ui.TitleText.text = group.name;
                }
            }
        }
    }
}
