// Stand-in for Oculus LipSync (OVRLipSync): the viseme set and the morph-target component, without audio analysis.
using UnityEngine;

/// <summary>The viseme set of the lip-sync library.</summary>
public class OVRLipSync : MonoBehaviour
{
	public enum Viseme { sil, PP, FF, TH, DD, kk, CH, SS, nn, RR, aa, E, I, O, U }
}

/// <summary>Keeps which blend shape of the renderer each viseme drives; no audio is analysed, so it sets no weight.</summary>
public class OVRLipSyncContextMorphTarget : MonoBehaviour
{
	public SkinnedMeshRenderer skinnedMeshRenderer;
	public int[] visemeToBlendTargets = new int[System.Enum.GetValues(typeof(OVRLipSync.Viseme)).Length];
}
