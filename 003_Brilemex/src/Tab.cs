/*
 * Holds a tab's serialized label, icon sprite and type, exposed read-only, plus a public IsEnabled
 * flag. On Awake it logs an error when a tab whose type is not Option0 has no icon.
 */
using UnityEngine;

namespace Brilemex
{
    public class Tab : MonoBehaviour
    {
        [SerializeField] private string text = "";
        [SerializeField] private Sprite iconSprite;
        [SerializeField] private ScaleMode tabType;
        public bool IsEnabled = true;

        public Sprite Icon => iconSprite;
        public string Label => text;
        public ScaleMode Type => tabType;
        
        private void Awake()
        {
            if (tabType != ScaleMode.Option0 && iconSprite == null)
                Debug.LogError($"Tab needs to have Icon, if its type is not Text.");
        }
    }
}
