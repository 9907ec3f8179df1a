/*
 * A scroll view that scrolls only on middle-button drags and, while enabled in play mode, fills
 * its content with one rig panel per project entry. Middle drags are passed to ScrollRect
 * relabelled as left, because ScrollRect acts on left-button drags only. OnEnable registers a
 * Reaction that builds the panels and returns a cleanup, and OnDisable disposes it.
 */
using System.Collections.Generic;
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex
{
   public class RigsPanel : ScrollRect
   {
      [SerializeField] private RigPanel recorderPanelPrefab;
      [SerializeField] private Transform recorderPanelPrefabResetBone;

      private CurrentProject currentProject_;

      /// <summary>
      /// Looks up CurrentProject once, inactive objects included, and caches it; a null result
      /// means the search runs again on the next access.
      /// </summary>
      private CurrentProject currentProject
      {
         get
         {
            if (currentProject_ != null)
               return currentProject_;
            return currentProject_ = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
         }
      }

      /// <summary>
      /// Left and right drags fall through untouched, so they never scroll this view.
      /// </summary>
      public override void OnBeginDrag(PointerEventData eventData)
      {
         if (eventData.button == PointerEventData.InputButton.Middle)
         {
            eventData.button = PointerEventData.InputButton.Left;
            base.OnBeginDrag(eventData);
         }
      }
      
      public override void OnDrag(PointerEventData data)
      {
         if (data.button == PointerEventData.InputButton.Middle)
         {
            data.button = PointerEventData.InputButton.Left;
            base.OnDrag(data);
         }
      }
      
      public override void OnEndDrag(PointerEventData data)
      {
         if (data.button == PointerEventData.InputButton.Middle)
         {
            data.button = PointerEventData.InputButton.Left;
            base.OnEndDrag(data);
         }
      }

      private readonly List<Reaction> watchers = new List<Reaction>();

      protected override void OnDisable()
      {
         base.OnDisable();
         if (!Application.isPlaying)
            return;
         // Clearing after disposal keeps repeated enables from piling up stale reactions.
         foreach (var watcher in watchers)
            watcher.Dispose();
         watchers.Clear();
      }

      protected override void OnEnable()
      {
         base.OnEnable();
         if (!Application.isPlaying)
            return;
         // Each entry in ProjectData.Brilemexs gets a fresh panel bound to it, and the returned
         // delegate removes those panels again.
         watchers.Add(new Reaction(() =>
         {
            foreach (var brilemex in currentProject.ProjectData.Brilemexs)
               Instantiate(recorderPanelPrefab, content)
                  .Bind(currentProject, brilemex);
            return () =>
            {
               // Destroy all children except the reset bone
               foreach (var child in content)
                  if ((Transform)child != recorderPanelPrefabResetBone)
                     Destroy(((Transform)child).gameObject);
            };
         }, null, null));
      }
   }
}
