/*
 * Keeps the clip-name field and the menu tabs in step with the first selected clip. Start finds
 * the project, wires the field's events and wraps two refresh handlers in Reaction objects, which
 * OnDestroy disposes. Every handler reads project, so each relies on Start having run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace Brilemex{
public sealed class ClipContextPanel : MonoBehaviour {
	[SerializeField] private TMPro.TMP_InputField tmpClipName;
	[SerializeField] private MenuNavigator menuNavigator;
	[SerializeField] private TabClipSettings tabClipSettings;
	[SerializeField] private Tab tabFootLock;
	[SerializeField, FormerlySerializedAs("tabPoseReduction")] public Tab poseExtractionTab;
	[SerializeField, FormerlySerializedAs("tabPoseCorrection")] private TabRigAdjustment tabRigAdjustment;
	
	private CurrentProject project;
	
	private readonly List<Reaction> subscriptions = new();
	
	private void Start(){
		// Include lets the lookup find a project on an inactive object. If there is none, project
		// stays null, and every handler below dereferences it.
		project = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
		
		tmpClipName.onSelect.AddListener(InputHandlers.OnSearchSelected);
		tmpClipName.onEndEdit.AddListener(OnClipNameChanged);
		
		subscriptions.Add(new Reaction(OnProjectMetadataChanged, null, null));
		subscriptions.Add(new Reaction(OnClipTransformationChanged, null, null));
	}
	
	private void OnDestroy()
	{
		foreach (var sub in subscriptions)
			sub.Dispose();
		
		subscriptions.Clear();
	}

	private void OnClipNameChanged(string newName){
		var clip0 = project.ProjectData.SelectedClips
			.FirstOrDefault();
		// With nothing selected the name is stored nowhere, but the notification below still goes
		// out.
		if (clip0 != null) {
			clip0.Name = newName;
		}
		InputHandlers.NotifyClipNameChanged(newName);
	}

	private void OnProjectMetadataChanged() {
		tmpClipName.text = project.ProjectData.SelectedClips
			.FirstOrDefault()?.Name ?? "";
	}


	private void OnClipTransformationChanged() {
		var clip1 = project.ProjectData.SelectedClips
			.FirstOrDefault();
		if (clip1 != null) {
			menuNavigator.Initialize(tabClipSettings);
							var resourceTrack = clip1.Take.AnimationBundle;
			// The foot lock tab shows only when the take's animation bundle exists and carries
			// foot contacts. With no selected clip, the menu is left as it was.
			menuNavigator.SetTabVisible(tabFootLock, resourceTrack!=null&&resourceTrack.FootContacts!=null);
		}
	}
}
}
