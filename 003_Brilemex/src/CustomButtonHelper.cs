/*
 * Recolors an optional text and background so they follow the sibling Button's ColorBlock as it
 * becomes disabled, hovered or pressed. The pointer handlers only set two flags. Each frame Update
 * derives one visual state from those flags and Button.interactable, and it writes colors only
 * when that state differs from the last one applied. As a MaskableGraphic with an empty mesh, the
 * component can receive pointer events while drawing nothing.
 */
using System.IO.Compression;
using Debug = UnityEngine.Debug;

using Brilemex.Serialization;
using Unity.Mathematics;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using UnityEngine.EventSystems;

namespace Brilemex
{
/// <summary>
/// Start reads the Button with GetComponent, so requiring it here keeps that lookup from returning
/// null.
/// </summary>
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(CanvasRenderer))]
public sealed class CustomButtonHelper : MaskableGraphic, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Either reference may be left empty; Start logs an error only when both are missing.
    /// </summary>
    [SerializeField] Image background;
    [SerializeField] TextMeshProUGUI text;

    private Button button;

    private enum ButtonVisualState
    {
        Normal,
        Disabled,
        Highlighted,
        Pressed
    }

    private ButtonVisualState current_state;


    private bool mouseHovered = false;

    private bool mouseHeldCurrently = false;
    /// <summary>
    /// This field starts at Normal, the default enum value. Start has already applied normalColor,
    /// so the first Normal frame needs no recolor.
    /// </summary>
    private ButtonVisualState last_state;

    public void OnPointerDown(PointerEventData eventData)
    {
        this.mouseHeldCurrently = true;

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.mouseHovered = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.mouseHovered = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.mouseHeldCurrently = false;
    }

    /// <summary>
    /// Both overrides are empty, so property changes never trigger a material or mesh rebuild for
    /// this invisible graphic.
    /// </summary>
    public override void SetMaterialDirty() { }

    public override void SetVerticesDirty() { }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        // Clearing the mesh keeps the graphic from drawing anything.
        toFill.Clear();
    }

    protected override void Start()
    {
        // Graphic also runs in edit mode, where the Button lookup and recoloring are skipped.
        if (Application.isPlaying)
        {
            this.button = this.gameObject.GetComponent<Button>();

            if (this.text != null)
            {
                this.text.color = this.button.colors.normalColor;
            }
            if (this.background != null)
            {
                this.background.color = this.button.colors.normalColor;
            }
            if (this.text == null && this.background == null)
            {
                Debug.LogError("Missing reference");
            }
        }
    }

    private void Update()
    {
        if (Application.isPlaying)
        {
            this.current_state = ButtonVisualState.Normal;
            // Disabled takes priority; hover and press flags are ignored while the button is not
            // interactable.
            if (!this.button.interactable)
            {
                this.current_state = ButtonVisualState.Disabled;
            }
            else
            {
                if (this.mouseHovered)
                {
                    this.current_state = ButtonVisualState.Highlighted;

                }
                // This is checked after hover so it wins: a pointer that is both over the button
                // and held down gives Pressed.
                if (this.mouseHeldCurrently)
                {
                    this.current_state = ButtonVisualState.Pressed;
                }
            }

            // Colors are written only on a state change. A button hovered for many frames sets
            // highlightedColor once.
            if (this.current_state != this.last_state)
            {
                this.last_state = this.current_state;
                // Each case applies the same ColorBlock entry to whichever of text and background
                // is assigned.
                switch (this.last_state)
                {
                    case ButtonVisualState.Normal:
                        if (this.text != null)
                        {
                            this.text.color = this.button.colors.normalColor;
                        }
                        if (this.background != null)
                        {
                            this.background.color = this.button.colors.normalColor;
                        }
                        break;

                    case ButtonVisualState.Disabled:

                        if (this.text != null)
                        {
                            this.text.color = this.button.colors.disabledColor;
                        }
                        if (this.background != null)
                        {
                            this.background.color = this.button.colors.disabledColor;
                        }
                        break;

                    case ButtonVisualState.Pressed:
                        if (this.text != null)
                        {
                            this.text.color = this.button.colors.pressedColor;
                        }
                        if (this.background != null)
                        {
                            this.background.color = this.button.colors.pressedColor;
                        }
                        break;

                    case ButtonVisualState.Highlighted:
                        if (this.text != null)
                        {
                            this.text.color = this.button.colors.highlightedColor;
                        }
                        if (this.background != null)
                        {
                            this.background.color = this.button.colors.highlightedColor;
                        }
                        break;
                }

            }
        }
    }

}
}
