/*
 * Popup that stores one annotation's frame, original message and line list in Show, then passes a
 * LogMessageCommand (delete) or SubtitleEditCommand (save) to UndoHistory.RunCommand and hides
 * itself.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex;

/// <summary>Editor popup for one annotation: edit the text, or delete it.</summary>
public sealed class EditAnnotationPanel : MonoBehaviour
{
    [SerializeField] Button saveButton, deleteButton, closeButton;
    [SerializeField] TMP_InputField textInput;

    int index;
    System.Collections.Generic.IList<Vector2[]> timeline;
    /// <summary>
    /// This is the message as it was when Show ran, and both commands get it as the prior text, so
    /// typing in the field does not change it.
    /// </summary>
    string baseline;

    public void Show(FrameAnnotation entry)
    {
        index = entry.Frame;
        baseline = entry.Message;
        timeline = entry.Lines;
        textInput.text = entry.Message;
        gameObject.SetActive(true);
    }

    void Awake()
    {
        closeButton.onClick.AddListener(() => gameObject.SetActive(false));
        deleteButton.onClick.AddListener(() =>
        {
            // ToArray copies the list into a new outer array, but the inner Vector2 arrays are
            // still shared with the entry.
            UndoHistory.RunCommand(new LogMessageCommand(index, baseline, timeline.ToArray()));
            gameObject.SetActive(false);
        });
        saveButton.onClick.AddListener(() =>
        {
            UndoHistory.RunCommand(new SubtitleEditCommand(index, baseline, textInput.text));
            gameObject.SetActive(false);
        });
    }

    void OnEnable()
    {
        // These listeners are added on enable and removed on disable, so each activation adds
        // exactly one pair and a hidden panel gets no events.
        textInput.onSelect.AddListener(InputHandlers.OnSearchSelected);
        textInput.onEndEdit.AddListener(InputHandlers.NotifyClipNameChanged);
    }

    void OnDisable()
    {
        textInput.onSelect.RemoveListener(InputHandlers.OnSearchSelected);
        textInput.onEndEdit.RemoveListener(InputHandlers.NotifyClipNameChanged);
    }
}
