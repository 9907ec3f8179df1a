/*
 * Fills a grid with Webcam instances. Awake clears the grid's existing children and calls Refresh
 * once. Each Refresh, including every refresh-button click, adds one instance and asks the grid to
 * show all its children.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TabWebCameras : MonoBehaviour
    {
        [SerializeField] private Button refreshButton;
        [SerializeField] private GridLayoutAutoExpand grid;
        [SerializeField] private Webcam prefab;

        private void Awake()
        {
            //first, cleanup child objects:
            for (int i = grid.transform.childCount - 1; i >= 0; i--)
            {
                // The loop walks backwards so that removing a child does not shift the indices
                // still to be visited. Detaching the child before Destroy, which Unity defers to
                // the end of the frame, takes it out of the grid at once.
                var child = grid.transform.GetChild(i);
                child.SetParent(null);
                Destroy(child.gameObject);
            }
            
            Refresh();
        }

        private void Refresh()
        {
            var instance = Instantiate(prefab, grid.transform);
            instance.InitializeOptions(grid);
            grid.ShowAllChildren();
        }

        private void OnDisable()
        {
            refreshButton.onClick.RemoveListener(Refresh);
        }

        private void OnEnable()
        {

            refreshButton.onClick.AddListener(Refresh);
        }
    }
}
