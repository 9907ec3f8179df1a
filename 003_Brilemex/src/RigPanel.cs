/*
 * Shows one entry's name in a selectable panel, recolouring it for selection and warning state and
 * showing a tooltip and marker on hover. Bind stores the project and entry and registers a
 * Reaction whose callback sets the label text and colours. Clicking writes the entry into
 * ProjectData.SelectedBrilemex. Bind must run before pointer events, because click and exit read
 * the stored project. OnDestroy disposes every registered Reaction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace Brilemex
{
    public sealed class RigPanel : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public TextMeshProUGUI NameLabel;


        [SerializeField]
        Image m_BackgroundImage;

        [SerializeField]
        GameObject m_TimlineSelectedMarker;

        [SerializeField]
        Canvas m_TextCanvas;

        [SerializeField]
        GameObject m_Outline;

        [SerializeField]
        Color m_TimelineOutlineSelectedBackgroundColor;

        [SerializeField]
        TextMeshProUGUI m_Text;

        [SerializeField]
        Color m_TextBackgroundSelectedBackgroundColor;

        private CurrentProject m_Project;
        private Brilemex m_Brilemex;

        private bool m_WarningInfoSet;

        private readonly List<Reaction> m_LifeCycleScopeDisposables = new List<Reaction>();
        
        public void Bind(CurrentProject project, Brilemex brilemex)
        {
            m_Project = project;
            m_Brilemex = brilemex;
            // A non-null ModelPath replaces UserName as the shown text and marks a warning, and
            // the warning's red overrides the selection colour. For example, an unselected entry
            // with a ModelPath shows that path in red with the outline off.
            m_LifeCycleScopeDisposables.Add(new Reaction(() =>
            {
                var text = brilemex.UserName;
                var isWarning = false;
                var warningText = brilemex.ModelPath;
                if (warningText != null)
                {
                    text = warningText;
                    isWarning = true;
                }
                NameLabel.text = text;

                if (brilemex == project.ProjectData.SelectedBrilemex)
                {
                    NameLabel.color = Color.white;
                    m_BackgroundImage.color = m_TextBackgroundSelectedBackgroundColor;
                    m_Outline.SetActive(true);
                }
                else
                {
                    NameLabel.color = Color.gray;
                    m_BackgroundImage.color = m_TimelineOutlineSelectedBackgroundColor;
                    m_Outline.SetActive(false);
                }

                // Kept so the hover handlers leave a red warning label unchanged.
                m_WarningInfoSet = isWarning;
                if (isWarning)
                {
                    NameLabel.color = Color.red;
                }
            }, null, null));
        }

        public void OnPointerClick(PointerEventData eventData)
        {
                m_Project.ProjectData.SelectedBrilemex = m_Brilemex;
        }

        /// <summary>
        /// Hover whitens the label unless it is a warning and copies its text into the tooltip. The
        /// tooltip opens only when the label is truncated, and the marker shows only when the
        /// outline is active, meaning the panel is selected.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!m_WarningInfoSet)
            {
                NameLabel.color = Color.white;
            }


            m_Text.text = NameLabel.text;
            if (NameLabel.isTextTruncated)
            {
                m_TextCanvas.gameObject.SetActive(true);
            }
            if (m_Outline.activeSelf)
            {
                m_TimlineSelectedMarker.SetActive(true);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            m_TextCanvas.gameObject.SetActive(false);
            m_TimlineSelectedMarker.SetActive(false);
            // Grey is restored only for unselected, non-warning panels, so a selected label stays
            // white and a warning stays red.
            if (m_Project.ProjectData.SelectedBrilemex != m_Brilemex && !m_WarningInfoSet)
            {
                NameLabel.color = Color.gray;
            }
        }

        /// <summary>
        /// Disposes in registration order and then clears the list, so a second call disposes
        /// nothing.
        /// </summary>
        public void OnDestroy()
        {
            foreach (var disposable in m_LifeCycleScopeDisposables)
            {
                disposable.Dispose();
            }
            m_LifeCycleScopeDisposables.Clear();
        }
    }
}
