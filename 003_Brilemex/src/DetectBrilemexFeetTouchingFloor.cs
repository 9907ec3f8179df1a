/*
 * Shows a marker under each foot of the selected brilemex while that foot is inside this object's
 * trigger volume, and slides the markers horizontally to follow the feet. Trigger enter and exit
 * events switch the markers on and off. A change of selection resets both markers and the cached
 * foot objects, then tests for feet already overlapping. Update moves the markers every frame that
 * is not blocked.
 */
using UnityEngine;

namespace Brilemex
{
public sealed class DetectBrilemexFeetTouchingFloor : MonoBehaviour
{
    public GameObject LeftFootMarker;
    public GameObject RightFootMarker;

    private CurrentProject currentProject;

    private GameObject leftFoot;
    private GameObject rightFoot;

    private void Awake()
    {
        // Inactive objects are included so that the project is still found when it starts
        // disabled.
        currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
    }

    private void OnDisable()
    {
        // Both markers are hidden on disable so none stays visible while no trigger events arrive.
        currentProject.SelectedBrilemexChanged -= OnSelectedBrilemexChanged;
        LeftFootMarker.SetActive(false);
        RightFootMarker.SetActive(false);
    }

    private void OnEnable()
    {
        currentProject.SelectedBrilemexChanged += OnSelectedBrilemexChanged;
        // Runs once on enable so the markers match the current selection without waiting for a
        // change event.
        OnSelectedBrilemexChanged();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == leftFoot)
        {
            LeftFootMarker.SetActive(true);
        }
        else if (other.gameObject == rightFoot)
        {
            RightFootMarker.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == leftFoot)
        {
            LeftFootMarker.SetActive(false);
        }
        else if (other.gameObject == rightFoot)
        {
            RightFootMarker.SetActive(false);
        }
    }

    private void Update()
    {
        if (AppState.IsBlocked)
        {
            return;
        }

        if (leftFoot == null ||
            rightFoot == null)
        {
            return;
        }

        // Only X and Z follow the foot. Each marker keeps its own height, so it stays on the floor
        // plane.
        LeftFootMarker.transform.position = new Vector3(leftFoot.transform.position.x,
                                                        LeftFootMarker.transform.position.y,
                                                        leftFoot.transform.position.z);

        RightFootMarker.transform.position = new Vector3(rightFoot.transform.position.x,
                                                         RightFootMarker.transform.position.y,
                                                         rightFoot.transform.position.z);
    }

    private void OnSelectedBrilemexChanged()
    {
        // Markers are hidden and feet cleared first, so with no selected brilemex nothing shows
        // and Update stops moving markers.
        LeftFootMarker.SetActive(false);
        RightFootMarker.SetActive(false);

        leftFoot = null;
        rightFoot = null;

        var brilemex = currentProject.SelectedBrilemex;
        if (brilemex is null)
        {
            return;
        }

        leftFoot = brilemex.Rig.Animator.GetBoneTransform(HumanBodyBones.LeftFoot).gameObject;
        rightFoot = brilemex.Rig.Animator.GetBoneTransform(HumanBodyBones.RightFoot).gameObject;

        // Feet that are already inside the volume raise no enter event, so this box test sets
        // their markers. The box uses the object's scale halved as half extents and has no
        // rotation.
        var overlaps = Physics.OverlapBox(transform.position, transform.localScale / 2);

        foreach (var overlap in overlaps)
        {
            if (overlap.gameObject == leftFoot)
            {
                LeftFootMarker.SetActive(true);
            }
            else if (overlap.gameObject == rightFoot)
            {
                RightFootMarker.SetActive(true);
            }
        }
    }
}
}
