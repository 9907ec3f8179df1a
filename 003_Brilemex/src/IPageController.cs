/*
 * Internal contract for changing pages, starting transitions, toggling lerp and reading the
 * current page.
 */
namespace Brilemex
{
    interface IPageController
    {
        void ChangePage(int page);

        void StartScreenChange();

        void SetLerp(bool toggle);

        int CurrentPage();
    }
}
