/*
 * Error popup that shows a short message, with the full technical text in a hidden details area.
 * ShowException gets its message from ExplainException, which unwraps wrapper exceptions and turns
 * common failures (GPU memory, missing file, access denied, full disk) into plain sentences. Every
 * entry point goes through Show, which brings the panel to the front, collapses the details area
 * and stores the callback that OK runs after hiding.
 */
using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex;

/// <summary>The error popup. Simple cases just show an explanation; the full details are one click away via "Show Details".</summary>
public sealed class ErrorPanel : MonoBehaviour
{
    [SerializeField] Button okButton;
    [SerializeField] Button detailsButton;
    [SerializeField] Button closeDetailsButton;
    [SerializeField] TMP_Text titleText;
    [SerializeField] TMP_Text messageText;
    [SerializeField] GameObject detailsArea;
    [SerializeField] TMP_InputField detailsField;

    /// <summary>
    /// This is the callback from the most recent Show, which OK invokes after hiding. A later Show
    /// replaces it, and null means nothing runs.
    /// </summary>
    Action onOk;

    /// <summary>Shows a simple error from an exception: a plain-English explanation, with the full technical details behind "Show Details".</summary>
    public void ShowException(Exception exception, Action onOk = null)
    {
        Show(ExplainException(exception) + DetailsHint, exception.ToString(), onOk: onOk);
    }

    const string DetailsHint = "\n\nClick Show Details for the technical information. It's also copied to your clipboard then, ready to paste to support.";

    /// <summary>Turns an exception into a short sentence normal people can act on, falling back to the exception's own message.</summary>
    public static string ExplainException(Exception exception)
    {
        var e = exception;
        // Peels off AggregateException layers (first inner only) and TargetInvocationException
        // layers until neither applies. For example, an AggregateException around a
        // TargetInvocationException around an IOException ends at the IOException.
        while (true)
        {
            if (e is AggregateException aggregate && aggregate.InnerExceptions.Count >= 1)
            {
                e = aggregate.InnerExceptions[0];
                continue;
            }

            if (e is TargetInvocationException targetInvocation && targetInvocation.InnerException is not null)
            {
                e = targetInvocation.InnerException;
                continue;
            }

            break;
        }

        // The text checks search the original exception's whole ToString, including inner
        // exceptions and stack trace, while the type checks use the unwrapped e.
        var everything = exception.ToString();
        bool Contains(string text) => everything.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;

        // This check comes first, so GPU out-of-memory text wins even if the unwrapped type would
        // match a later case.
        if (Contains("out of memory") && (Contains("cuda") || Contains("gpu")))
            return "Your graphics card ran out of memory. Try a shorter clip, or close other programs that use the GPU.";

        if (e is FileNotFoundException missingFile)
            return "A file Brilemex needs couldn't be found" + (missingFile.FileName is not null ? ": " + missingFile.FileName : ".");

        if (e is UnauthorizedAccessException || Contains("Access is denied") || Contains("Permission denied"))
            return "Brilemex wasn't allowed to read or write a file it needs. Check that the folder isn't read-only, and that antivirus or Windows ransomware protection isn't blocking Brilemex.";

        if (Contains("There is not enough space on the disk") || Contains("No space left"))
            return "Your disk is full. Free up some space and try again.";

        // Fallback: the first non-empty line of the exception's own message, which is what the person can at least see if there's no better explanation above.
        var message = e.Message ?? "";
        foreach (var line in message.Split('\n'))
            if (!string.IsNullOrWhiteSpace(line)) { message = line.Trim(); break; }
        if (string.IsNullOrWhiteSpace(message)) message = "Something went wrong.";
        // A 350-character line becomes the first 297 characters plus "...", which makes 300.
        if (message.Length > 300) message = message[..297] + "...";
        return message;
    }

    public void ShowError(string message, Exception exception = null, Action onOk = null)
    {
        // With no exception, the details are empty and Show hides the Show Details button.
        Show(message, exception?.ToString() ?? "", "Error", onOk);
    }

    public void Show(string message, string details, string title = "Error", Action onOk = null)
    {
        // Moves the panel to the end of its parent's children so it draws above its sibling UI.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        titleText.text = title;
        // A 600-character message becomes 509 characters plus "...", which makes 512.
        if (message.Length > 512) message = message[..509] + "...";
        messageText.text = message;
        detailsField.text = details;
        // ShowingDetails(false) turns the details button back on, and the check below turns it off
        // again when there are no details, leaving only OK.
        ShowingDetails(false);
        if (string.IsNullOrWhiteSpace(details))
            detailsButton.gameObject.SetActive(false);

        this.onOk = onOk;
    }

    void Awake()
    {
        okButton.onClick.AddListener(() => { gameObject.SetActive(false); onOk?.Invoke(); });
        detailsButton.onClick.AddListener(() =>
        {
            ShowingDetails(true);
            // The details text is copied to the system clipboard every time the details area is
            // opened.
            GUIUtility.systemCopyBuffer = detailsField.text;
        });
        closeDetailsButton.onClick.AddListener(() => ShowingDetails(false));
    }

    void ShowingDetails(bool show)
    {
        detailsArea.SetActive(show);
        detailsButton.gameObject.SetActive(!show);
        closeDetailsButton.gameObject.SetActive(show);
    }
}
