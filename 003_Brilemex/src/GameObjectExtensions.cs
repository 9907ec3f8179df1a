using UnityEngine;

namespace Brilemex
{
	public static class GameObjectExtensions
	{
		/// <summary> Returns the full path to the given game object within the scene hierarchy. </summary>
		public static string GetPath(this GameObject gameObject)
		{
			// Names are joined root first, e.g. "/Root/Arm/Hand"; duplicate sibling names make the
			// path ambiguous.
			var path = "/" + gameObject.name;
			
			while (gameObject.transform.parent != null) {
				gameObject = gameObject.transform.parent.gameObject;
				path = "/" + gameObject.name + path;
			}
			
			return path;
		}
		
		/// <summary>
		/// Sets the layer of the game object and all descendents
		/// </summary>
		/// <param name="gameObject">Parent game object</param>
		/// <param name="layer">New layer</param>
		public static void SetLayerRecursively(this GameObject gameObject, int layer)
		{
			gameObject.layer = layer;
			// Iterating a Transform yields its direct children; recursion covers deeper
			// descendants.
			foreach (Transform transform in gameObject.transform) 
				transform.gameObject.SetLayerRecursively (layer);
		}
	}
}
