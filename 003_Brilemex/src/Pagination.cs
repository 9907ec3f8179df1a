/*
 * Shows one page indicator per page under PageContainer. It instantiates more from the prefab when
 * too few exist and hides extras rather than destroying them. With one page or fewer, the whole
 * object is hidden.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class Pagination : MonoBehaviour
    {
        public Transform PageContainer;

        [SerializeField]
        private GameObject entryPrefab;

        public void SetPageCount(int pageCount)
        {
            if (pageCount <= 1)
            {
                gameObject.SetActive(false);
                return;
            }
            // For example, 2 existing children and pageCount 5 create 3 more. With 7 children,
            // none are created and the next loop hides the last 2.
            for(var i = PageContainer.childCount; i < pageCount; i++)
            {
                Instantiate(entryPrefab, PageContainer);
            }
            for (var i = 0; i < PageContainer.transform.childCount; i++)
            {
                PageContainer.GetChild(i).gameObject.SetActive(i < pageCount);
            }
            gameObject.SetActive(true);
        }
    }
}
