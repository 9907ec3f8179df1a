/*
 * Each time it is enabled, activates every object in ObjectsToEnable and then deactivates every
 * one in ObjectsToDisable, so an object in both lists ends up inactive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
   public sealed class SetGameObjectStateOnEnable : MonoBehaviour
   {
      public List<GameObject> ObjectsToDisable = new List<GameObject>();
      
      public List<GameObject> ObjectsToEnable = new List<GameObject>();
      
      private void OnEnable()
      {
         foreach (var go in ObjectsToEnable)
            go.SetActive(true);
         foreach (var go in ObjectsToDisable)
            go.SetActive(false);
      }
   }
}
