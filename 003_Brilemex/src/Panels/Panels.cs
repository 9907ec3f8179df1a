/*
 * Builds Unity UI hierarchies from builder objects: each IPanelBuilder's Attach creates or
 * reparents a RectTransform under a parent at a given sibling index and returns a PanelHandle that
 * owns it. HorizontalStackPanel attaches a list of child builders inside a HorizontalLayoutGroup,
 * working out each child's sibling index from how many earlier children produced a root. The icon,
 * button, toggle and label builders make fixed-size image widgets loaded from Resources by name.
 * Disposing a PanelHandle first runs its cleanup action and then detaches and destroys its root,
 * so nested handles tear down their children before their own object goes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Brilemex;
using Brilemex.Components;
namespace Brilemex.Panels {
public sealed class HorizontalStackPanel:IPanelBuilder,IDisposable{
/// <summary>
/// Called inside the Reaction, not at construction, so the child list is read when the stack is
/// attached.
/// </summary>
private readonly Func<IPanelBuilder[]>children;
private readonly TextAnchor alignment;
private readonly float spacing;
private readonly Color?backgroundColor;
private int paddingLeft=10;
private int paddingRight=10;
private int paddingTop=10;
private int paddingBottom=10;
public HorizontalStackPanel(Func<IPanelBuilder[]>children,TextAnchor alignment=TextAnchor.MiddleCenter,float spacing=10f,Color?backgroundColor=null){
this.children=children;
this.alignment=alignment;
this.spacing=spacing;
this.backgroundColor=backgroundColor;
}
public HorizontalStackPanel WithPaddingLeft(int padding){
paddingLeft=padding;
return this;}
public HorizontalStackPanel WithPaddingRight(int a){
paddingRight=a;
return this;}
public HorizontalStackPanel WithPaddingTop(int a){
paddingTop=a;
return this;}
public HorizontalStackPanel WithPaddingBottom(int a){
paddingBottom=a;
return this;}
public HorizontalStackPanel WithHorizontalPadding(int padding){
paddingLeft=padding;
paddingRight=padding;
return this;}
public HorizontalStackPanel WithVerticalPadding(int padding){
paddingTop=padding;
paddingBottom=padding;
return this;}
public HorizontalStackPanel WithPadding(int a){
paddingLeft=a;
paddingRight=a;
paddingTop=a;
paddingBottom=a;
return this;}
public PanelHandle Attach(Transform parent,int a){
var c=new GameObject("HStack");
var transform=c.AddComponent<RectTransform>();
transform.SetParent(parent,false);
transform.SetSiblingIndex(a);
// Children keep their preferred sizes because the group controls width and height but never
// force-expands them.
var f=c.AddComponent<HorizontalLayoutGroup>();
f.childForceExpandWidth=false;
f.childForceExpandHeight=false;
f.childControlWidth=true;
f.childControlHeight=true;
f.childAlignment=alignment;
f.spacing=spacing;
f.padding.left=paddingLeft;
f.padding.right=paddingRight;
f.padding.top=paddingTop;
f.padding.bottom=paddingBottom;
if(backgroundColor is{}color)transform.gameObject.AddComponent<Image>().color=color;
// The cleanup returned here disposes the per-child reactions, then the child builders themselves.
var effect=new Reaction(()=>{var childBuilders=children();
var childEffects=new Reaction[childBuilders.Length];
var exists=new bool[childBuilders.Length];
// Each child gets its own Reaction, and childIndex is copied so every lambda keeps its own slot.
for(int index=0;index<childBuilders.Length;index++){int childIndex=index;childEffects[childIndex]=new Reaction(()=>{int existingChildIndex=0;
// The sibling index counts only earlier children whose root existed. If children 0 and 2 produced
// roots and child 1 did not, child 3 gets index 2. exists is written after Attach, so earlier
// slots must already have run.
for(int previous=0;previous<childIndex;previous++){if(exists[previous]){existingChildIndex++;}}var childPanel=childBuilders[childIndex].Attach(transform,existingChildIndex);
// The suffix makes sibling names distinct, for example "HStack" children named "X (0)" and "X
// (1)".
if(childPanel.Root!=null)childPanel.Root.name+=$" ({existingChildIndex})";
exists[childIndex]=childPanel.Root!=null;
return()=>{childPanel.Dispose();};});}
return()=>{foreach(var o in childEffects){o.Dispose();}
foreach(var i in childBuilders){i.Dispose();}};});
return new PanelHandle(transform,()=>{effect.Dispose();});}}
public sealed class IconPanel:IPanelBuilder,IDisposable{
private readonly string name;
private readonly bool animate;
public IconPanel(string name,bool animate=false){
this.name=name;
this.animate=animate;}
public PanelHandle Attach(Transform parent,int a){
var b=new GameObject(name);
var c=b.AddComponent<RectTransform>();
c.SetParent(parent,false);
c.SetSiblingIndex(a);
b.AddComponent<CanvasRenderer>();
var d=b.AddComponent<LayoutElement>();
d.minWidth=24;
d.minHeight=24;
d.preferredWidth=24;
d.preferredHeight=24;
var e=b.AddComponent<Image>();
e.sprite=Resources.Load<Sprite>(name);
e.rectTransform.sizeDelta=new Vector2(24,24);
// Color32 205 of 255 gives a light grey of about 0.804 per channel, the same as a button's normal
// colour.
e.color=(Color)new Color32(205,205,205,255);
if(animate){b.AddComponent<global::Brilemex.Components.AnimateComponent>();}
return new PanelHandle(c);}}
public sealed class ButtonPanel:IPanelBuilder,IDisposable{
private readonly string name;
private readonly string tooltip;
private readonly Action action;
private readonly InputHandlers.IHotkeySection hotkey;
private readonly Func<bool>interactable;
    private readonly Func<bool>hotkeyEnabled;
/// <summary>
/// When a hotkey is given, its primary key text is appended in brackets to the tooltip before it is
/// stored.
/// </summary>
public ButtonPanel(string name,string tooltip,Action action=null,InputHandlers.IHotkeySection hotkey=null,Func<bool>interactable=null,Func<bool>hotkeyEnabled=null){if(hotkey!=null){tooltip+=@" ("+hotkey.GetKeysPrimary()+@")";}
this.name=name;
this.tooltip=tooltip;
this.action=action;
this.hotkey=hotkey;
this.interactable=interactable;
this.hotkeyEnabled=hotkeyEnabled;}
public PanelHandle Attach(Transform parent,int siblingIndex){
var b=new GameObject(name);
var f=b.AddComponent<RectTransform>();
f.SetParent(parent,false);
f.SetSiblingIndex(siblingIndex);
b.AddComponent<CanvasRenderer>();
var buttonComponent=b.AddComponent<ButtonComponent>();
// Navigation is turned off, so the button can't be reached by keyboard or gamepad selection moves.
buttonComponent.navigation=new Navigation{mode=Navigation.Mode.None};
if(action!=null)buttonComponent.Pressed+=action;
buttonComponent.Behavior=hotkey;
var layoutElement=b.AddComponent<LayoutElement>();
layoutElement.minWidth=24;
layoutElement.minHeight=24;
var onHoverPrefabTooltip=b.AddComponent<OnHoverPrefabTooltip>();
onHoverPrefabTooltip.tooltipText=tooltip;
var image=b.AddComponent<Image>();
image.sprite=Resources.Load<Sprite>(name);
image.rectTransform.sizeDelta=new Vector2(24,24);
buttonComponent.targetGraphic=image;
// hotkeyEnabled goes to EnabledCondition, separately from interactable, which is driven by its own
// Reaction below.
buttonComponent.EnabledCondition=hotkeyEnabled;
buttonComponent.colors=new ColorBlock{normalColor=(Color)new Color32(205,205,205,255),highlightedColor=(Color)new Color32(255,255,255,255),pressedColor=(Color)new Color32(205,205,205,255),selectedColor=(Color)new Color32(255,255,255,255),disabledColor=(Color)new Color32(100,100,100,255),colorMultiplier=1,fadeDuration=0};
Reaction interactableEffect=null;
// interactableEffect stays null when no condition is given, which is why the cleanup uses a
// null-conditional call.
if(interactable!=null){interactableEffect=new Reaction(()=>{buttonComponent.interactable=interactable();});}
return new PanelHandle(f,()=>{interactableEffect?.Dispose();});}}
/// <summary>
/// The base receives the getter plus an on and an off button. Pressing the on button calls
/// setter(false) and pressing the off button calls setter(true), so each button switches to the
/// other state.
/// </summary>
public sealed class TogglePanel:ConditionalPanel
{public TogglePanel(string onName,string onTooltip,string offName,string offTooltip,Func<bool>getter,Action<bool>setter,InputHandlers.IHotkeySection hotkey=null,Func<bool>interactable=null,Func<bool>hotkeyEnabled=null):base(getter,new ButtonPanel(onName,onTooltip,()=>{setter(false);},hotkey,interactable,hotkeyEnabled),new ButtonPanel(offName,offTooltip,()=>{setter(true);},hotkey,interactable,hotkeyEnabled))
{}}
public sealed class LabelPanel:IPanelBuilder,IDisposable{
private readonly string name;private readonly Color?color;
public LabelPanel(string name,Color?color=null){this.name=name;this.color=color;}
public PanelHandle Attach(Transform a,int siblingIndex){
var b=new GameObject(name);
b.AddComponent<CanvasRenderer>();
var e=b.AddComponent<RectTransform>();
e.SetParent(a,false);
e.SetSiblingIndex(siblingIndex);
// A set colour gives a flat tinted Image with no sprite; otherwise the sprite is loaded by the
// label's name.
if(color is{}value)b.AddComponent<Image>().color=value;
else{b.AddComponent<Image>().sprite=Resources.Load<Sprite>(name);}
return new PanelHandle(e);}}
public interface IPanelBuilder:IDisposable{PanelHandle Attach(Transform parent,int siblingIndex);
/// <summary>
/// The default Dispose is empty, so builders that don't override it release nothing when the stack
/// disposes them.
/// </summary>
void IDisposable.Dispose(){}}
public sealed class ExistingPanelBuilder:IPanelBuilder,IDisposable{
private readonly RectTransform transform;
public ExistingPanelBuilder(RectTransform transform){this.transform=transform;}
public PanelHandle Attach(Transform a,int b){
// The existing transform is moved rather than copied, and its handle destroys that object on
// Dispose like any other root.
transform.SetParent(a,false);
transform.SetSiblingIndex(b);
return new PanelHandle(transform);}}
public sealed class PanelHandle:IDisposable
{private readonly RectTransform root;private readonly Action dispose;public RectTransform Root=>root;
public PanelHandle(RectTransform transform,Action dispose=null){root=transform;this.dispose=dispose;}
/// <summary>
/// The cleanup action runs before the root is touched, so child handles go before their parent
/// object.
/// </summary>
public void Dispose(){dispose?.Invoke();
// Unity's Destroy takes effect later in the frame, so the root is unparented first to leave the
// parent's children at once.
if(Root){Root.SetParent(null,false);}
if(Root&&Root.gameObject)UnityEngine.Object.Destroy(Root.gameObject);}}}
