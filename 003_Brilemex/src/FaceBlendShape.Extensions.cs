/*
 * Sorts the serialized face blend shape values into groups and pairs them. IsPrimary and
 * IsSecondary each accept twenty listed values and answer false for every other value. IsExtended
 * and GetMirror cover fixed lists instead, and throw ArgumentOutOfRangeException for any value
 * without a case. GetMirror links each primary value to exactly one secondary value and back, so
 * those forty values are the only ones with a partner. The methods share no state and can be
 * called in any order, and BlendShapeTables builds its ExtraShapes list from GetMirror.
 */
using System;
using Brilemex.Serialization;

namespace Brilemex
{
	/// <summary>
	/// Every answer comes from a switch over the enum. A value added to FaceBlendShape needs a case
	/// in IsExtended and GetMirror, or those two throw for it, while IsPrimary and IsSecondary
	/// simply return false for it.
	/// </summary>
	public static class FaceBlendShapeExtensions
	{
		/// <summary>
		/// Returns true for the twenty listed values, each of which GetMirror pairs with one value
		/// that IsSecondary accepts. Any value not listed falls to default and yields false rather
		/// than throwing.
		/// </summary>
		public static bool IsPrimary
		(
			this global::Brilemex.Serialization.FaceBlendShape faceBlendShape
		)
		{
			switch (faceBlendShape)
			{
				// AH_A opens the first pair: GetMirror maps it to AH_A2, which IsSecondary
				// accepts. Each primary case here has its partner in that list.
				case global::Brilemex.Serialization.FaceBlendShape.AH_A:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_E:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_I:
					return true;
				// The pairs do not follow the letter case of the names. AH_A_I pairs with AH_A_i,
				// but AH_A_h_I_i pairs with AH_A_O.
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_I_i:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_o:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_U:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_U_u:
					return true;
				// NN_N_I counts as primary here even though BlendShapeTables leaves it out of
				// Shapes.
				case global::Brilemex.Serialization.FaceBlendShape.NN_N_I:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.FF_F:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.TH_Th:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.DH_aR:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.SH_Sh:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Z_F:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.K_G:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.KN_NK:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.KT_Kt:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.DH_aR_y:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.DL_T:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.NG_A:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.NN_D:
					return true;
				// Default covers AH_A_h, every secondary value, the brow, eye, mouth and viseme
				// values and anything else unlisted, and all of them answer false. So a false
				// result here does not mean IsSecondary is true.
				default:
					return false;
			}
		}
		
		/// <summary>
		/// Returns true for the twenty partners of the IsPrimary values. No value is in both lists,
		/// so at most one of the two methods holds for a value. Neither holds for unpaired shapes
		/// such as AH_A_h, DH_eR or the Eyes_Highlight values.
		/// </summary>
		public static bool IsSecondary
		(
			
			this global::Brilemex.Serialization.FaceBlendShape faceBlendShape
		)
		{
			switch (faceBlendShape)
			{
				case global::Brilemex.Serialization.FaceBlendShape.AH_A2:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_e:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_i:
					return true;
				// AH_A_O is secondary because GetMirror pairs it with the primary AH_A_h_I_i. It
				// is not paired with AH_A_o, which is primary and pairs with AH_A_h_O_o.
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_O:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_O_o:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_u:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.NN_N:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.NG_IH:
					return true;
				// TD_T is the partner of FF_F. BlendShapeTables drops it from Shapes, so it never
				// reaches ExtraShapes, although this method returns true for it.
				case global::Brilemex.Serialization.FaceBlendShape.TD_T:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.L_L:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.CH_Ch:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Z:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.T_D:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape._R:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.KS_Ks:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape._EE:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.DK_T:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.DS_Z:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.NK_NG:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.S_K:
					return true;
				// As in IsPrimary, an unlisted value answers false instead of throwing.
				default:
					return false;
			}
		}

		/// <summary>
		/// Splits the listed shapes into a false group and a true group, which holds RR_R and the
		/// fourteen Eyes_Highlight values. Unlike IsPrimary and IsSecondary, there is no catch-all
		/// answer. The brow, eye, mouth and viseme values that GetMirror accepts have no case here
		/// and throw ArgumentOutOfRangeException, so callers must keep such values away from this
		/// method.
		/// </summary>
		public static bool IsExtended
		(
			this global::Brilemex.Serialization.FaceBlendShape faceBlendShape
		)
		{
			// Every value that IsPrimary or IsSecondary accepts is listed here with false. A true
			// result therefore means the shape has no partner in GetMirror. The cases accepted
			// here are the same as GetMirror's cases before its brow, eye, mouth and viseme block.
			switch (faceBlendShape)
			{
				case global::Brilemex.Serialization.FaceBlendShape.AH_A:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A2:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_E:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_e:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_E_e:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_I:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_i:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_I_i:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_O:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_o:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_O_o:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_U:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_u:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_U_u:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.NN_N:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.NN_N_I:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.NG_IH:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.FF_F:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.TD_T:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.TH_Th:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.L_L:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.DH_eR:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.DH_aR:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.SS_S:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.CH_Ch:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.SS_S_Ch:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.SH_Sh:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.Z:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.Z_F:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.T_D:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.T_J:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.K_G:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.KN_NK:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.KS_Ks:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.KT_Kt:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape._EE:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape._Q:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape._R:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape._W:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape._ER:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.BR_IH:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.DH_eR_y:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.DH_aR_y:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.DK_T:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.DL_T:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.DS_Z:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.NG_A:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.NK_NG:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.NN_D:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.S_K:
					return false;
				case global::Brilemex.Serialization.FaceBlendShape.RR_L:
					return false;
				// RR_R and the Eyes_Highlight cases that follow are the only values for which this
				// method returns true.
				case global::Brilemex.Serialization.FaceBlendShape.RR_R:
					return true;
				// Both the _L and _R Eyes_Highlight values answer true, and GetMirror pairs none
				// of them.
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Wide:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Wide:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Narrow:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Narrow:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Small:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Small:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Out:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Out:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_In:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_In:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Down:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Down:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Up:
					return true;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Up:
					return true;
				default:
					// Reached by any value without a case, for example eyeBlink_L or viseme_aa.
					// The exception carries that value as its ActualValue.
					throw new ArgumentOutOfRangeException(nameof(faceBlendShape), faceBlendShape, null);
			}
		}

		/// <summary>
		/// Returns the partner of a paired shape, or null for a listed shape without one. Following
		/// the partner twice returns the starting value, for example AH_A to AH_A2 and back to
		/// AH_A. Each pair joins one IsPrimary value with one IsSecondary value, so HasValue is
		/// true for those forty values only. A value without a case throws, which also aborts the
		/// BlendShapeTables initializer, since that code calls this method for each value it keeps.
		/// </summary>
		public static global::Brilemex.Serialization.FaceBlendShape? GetMirror
		(
			
			this global::Brilemex.Serialization.FaceBlendShape faceBlendShape
		)
		{
			// Most pairs are written as two adjacent cases that point at each other. K_G and _R
			// are the exception and sit apart. A new pair needs both directions, or the round trip
			// stops returning the starting value.
			switch (faceBlendShape)
			{
				case global::Brilemex.Serialization.FaceBlendShape.AH_A:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A2;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A2:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A;
				// AH_A_h has no partner and is neither primary nor secondary, and neither is
				// AH_A_h_E_e below. The other _h_ shapes do have partners.
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_E:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_e;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_e:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_E;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_E_e:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_I:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_i;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_i:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_I;
				// Traced: AH_A_h_I_i gives AH_A_O, and AH_A_O gives AH_A_h_I_i back, so the round
				// trip holds even though the names share little.
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_I_i:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_O;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_O:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_h_I_i;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_o:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_h_O_o;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_O_o:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_o;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_U:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_u;
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_u:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_U;
				// AH_A_h_U_u and NN_N point at each other.
				case global::Brilemex.Serialization.FaceBlendShape.AH_A_h_U_u:
					return global::Brilemex.Serialization.FaceBlendShape.NN_N;
				case global::Brilemex.Serialization.FaceBlendShape.NN_N:
					return global::Brilemex.Serialization.FaceBlendShape.AH_A_h_U_u;
				// NN_N_I and NG_IH form a pair. BlendShapeTables removes NN_N_I from Shapes, so
				// NG_IH appears in ExtraShapes while its partner does not.
				case global::Brilemex.Serialization.FaceBlendShape.NN_N_I:
					return global::Brilemex.Serialization.FaceBlendShape.NG_IH;
				case global::Brilemex.Serialization.FaceBlendShape.NG_IH:
					return global::Brilemex.Serialization.FaceBlendShape.NN_N_I;
				// FF_F is in the same position: it stays in ExtraShapes, while its partner TD_T is
				// filtered out of Shapes.
				case global::Brilemex.Serialization.FaceBlendShape.FF_F:
					return global::Brilemex.Serialization.FaceBlendShape.TD_T;
				case global::Brilemex.Serialization.FaceBlendShape.TD_T:
					return global::Brilemex.Serialization.FaceBlendShape.FF_F;
				case global::Brilemex.Serialization.FaceBlendShape.TH_Th:
					return global::Brilemex.Serialization.FaceBlendShape.L_L;
				case global::Brilemex.Serialization.FaceBlendShape.L_L:
					return global::Brilemex.Serialization.FaceBlendShape.TH_Th;
				case global::Brilemex.Serialization.FaceBlendShape.DH_eR:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.DH_aR:
					return global::Brilemex.Serialization.FaceBlendShape.CH_Ch;
				// SS_S has no partner, so its removal from Shapes leaves ExtraShapes unchanged.
				case global::Brilemex.Serialization.FaceBlendShape.SS_S:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.CH_Ch:
					return global::Brilemex.Serialization.FaceBlendShape.DH_aR;
				case global::Brilemex.Serialization.FaceBlendShape.SS_S_Ch:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.SH_Sh:
					return global::Brilemex.Serialization.FaceBlendShape.Z;
				case global::Brilemex.Serialization.FaceBlendShape.Z:
					return global::Brilemex.Serialization.FaceBlendShape.SH_Sh;
				case global::Brilemex.Serialization.FaceBlendShape.Z_F:
					return global::Brilemex.Serialization.FaceBlendShape.T_D;
				case global::Brilemex.Serialization.FaceBlendShape.T_D:
					return global::Brilemex.Serialization.FaceBlendShape.Z_F;
				case global::Brilemex.Serialization.FaceBlendShape.T_J:
					return null;
				// K_G's partner _R is handled further down, so both cases must be edited together.
				case global::Brilemex.Serialization.FaceBlendShape.K_G:
					return global::Brilemex.Serialization.FaceBlendShape._R;
				case global::Brilemex.Serialization.FaceBlendShape.KN_NK:
					return global::Brilemex.Serialization.FaceBlendShape.KS_Ks;
				case global::Brilemex.Serialization.FaceBlendShape.KS_Ks:
					return global::Brilemex.Serialization.FaceBlendShape.KN_NK;
				case global::Brilemex.Serialization.FaceBlendShape.KT_Kt:
					return global::Brilemex.Serialization.FaceBlendShape._EE;
				case global::Brilemex.Serialization.FaceBlendShape._EE:
					return global::Brilemex.Serialization.FaceBlendShape.KT_Kt;
				case global::Brilemex.Serialization.FaceBlendShape._Q:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape._R:
					return global::Brilemex.Serialization.FaceBlendShape.K_G;
				case global::Brilemex.Serialization.FaceBlendShape._W:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape._ER:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.BR_IH:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.DH_eR_y:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.DH_aR_y:
					return global::Brilemex.Serialization.FaceBlendShape.DK_T;
				case global::Brilemex.Serialization.FaceBlendShape.DK_T:
					return global::Brilemex.Serialization.FaceBlendShape.DH_aR_y;
				case global::Brilemex.Serialization.FaceBlendShape.DL_T:
					return global::Brilemex.Serialization.FaceBlendShape.DS_Z;
				case global::Brilemex.Serialization.FaceBlendShape.DS_Z:
					return global::Brilemex.Serialization.FaceBlendShape.DL_T;
				case global::Brilemex.Serialization.FaceBlendShape.NG_A:
					return global::Brilemex.Serialization.FaceBlendShape.NK_NG;
				case global::Brilemex.Serialization.FaceBlendShape.NK_NG:
					return global::Brilemex.Serialization.FaceBlendShape.NG_A;
				case global::Brilemex.Serialization.FaceBlendShape.NN_D:
					return global::Brilemex.Serialization.FaceBlendShape.S_K;
				case global::Brilemex.Serialization.FaceBlendShape.S_K:
					return global::Brilemex.Serialization.FaceBlendShape.NN_D;
				case global::Brilemex.Serialization.FaceBlendShape.RR_L:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.RR_R:
					return null;
				// Every Eyes_Highlight value answers null, so none of them reaches ExtraShapes.
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Wide:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Wide:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Narrow:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Narrow:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Small:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Small:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Out:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Out:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_In:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_In:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Down:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Down:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_L_Up:
					return null;
				case global::Brilemex.Serialization.FaceBlendShape.Eyes_Highlight_R_Up:
					return null;
				// The ARKit shapes and visemes, which the root enum carries for the V36 keys, have no
				// partner among the character shapes.
				case global::Brilemex.Serialization.FaceBlendShape.browDown_L:
				// These labels fall through to the single return null after the last one. Without
				// a label, a value would reach the throwing default instead.
				case global::Brilemex.Serialization.FaceBlendShape.browDown_R:
				case global::Brilemex.Serialization.FaceBlendShape.browInnerUp:
				case global::Brilemex.Serialization.FaceBlendShape.browOuterUp_L:
				case global::Brilemex.Serialization.FaceBlendShape.browOuterUp_R:
				case global::Brilemex.Serialization.FaceBlendShape.cheekPuff:
				case global::Brilemex.Serialization.FaceBlendShape.cheekSquint_L:
				case global::Brilemex.Serialization.FaceBlendShape.cheekSquint_R:
				case global::Brilemex.Serialization.FaceBlendShape.eyeBlink_L:
				case global::Brilemex.Serialization.FaceBlendShape.eyeBlink_R:
				case global::Brilemex.Serialization.FaceBlendShape.eyeLookDown_L:
				case global::Brilemex.Serialization.FaceBlendShape.eyeLookDown_R:
				case global::Brilemex.Serialization.FaceBlendShape.eyeLookIn_L:
				case global::Brilemex.Serialization.FaceBlendShape.eyeLookIn_R:
				case global::Brilemex.Serialization.FaceBlendShape.eyeLookOut_L:
				case global::Brilemex.Serialization.FaceBlendShape.eyeLookOut_R:
				case global::Brilemex.Serialization.FaceBlendShape.eyeLookUp_L:
				case global::Brilemex.Serialization.FaceBlendShape.eyeLookUp_R:
				case global::Brilemex.Serialization.FaceBlendShape.eyeSquint_L:
				case global::Brilemex.Serialization.FaceBlendShape.eyeSquint_R:
				case global::Brilemex.Serialization.FaceBlendShape.eyeWide_L:
				case global::Brilemex.Serialization.FaceBlendShape.eyeWide_R:
				case global::Brilemex.Serialization.FaceBlendShape.jawForward:
				case global::Brilemex.Serialization.FaceBlendShape.jawLeft:
				case global::Brilemex.Serialization.FaceBlendShape.jawOpen:
				case global::Brilemex.Serialization.FaceBlendShape.jawRight:
				case global::Brilemex.Serialization.FaceBlendShape.mouthClose:
				case global::Brilemex.Serialization.FaceBlendShape.mouthDimple_L:
				case global::Brilemex.Serialization.FaceBlendShape.mouthDimple_R:
				case global::Brilemex.Serialization.FaceBlendShape.mouthFrown_L:
				case global::Brilemex.Serialization.FaceBlendShape.mouthFrown_R:
				case global::Brilemex.Serialization.FaceBlendShape.mouthFunnel:
				case global::Brilemex.Serialization.FaceBlendShape.mouthLeft:
				case global::Brilemex.Serialization.FaceBlendShape.mouthLowerDown_L:
				case global::Brilemex.Serialization.FaceBlendShape.mouthLowerDown_R:
				case global::Brilemex.Serialization.FaceBlendShape.mouthPress_L:
				case global::Brilemex.Serialization.FaceBlendShape.mouthPress_R:
				case global::Brilemex.Serialization.FaceBlendShape.mouthPucker:
				case global::Brilemex.Serialization.FaceBlendShape.mouthRight:
				case global::Brilemex.Serialization.FaceBlendShape.mouthRollLower:
				case global::Brilemex.Serialization.FaceBlendShape.mouthRollUpper:
				case global::Brilemex.Serialization.FaceBlendShape.mouthShrugLower:
				case global::Brilemex.Serialization.FaceBlendShape.mouthShrugUpper:
				case global::Brilemex.Serialization.FaceBlendShape.mouthSmile_L:
				case global::Brilemex.Serialization.FaceBlendShape.mouthSmile_R:
				case global::Brilemex.Serialization.FaceBlendShape.mouthStretch_L:
				case global::Brilemex.Serialization.FaceBlendShape.mouthStretch_R:
				case global::Brilemex.Serialization.FaceBlendShape.mouthUpperUp_L:
				case global::Brilemex.Serialization.FaceBlendShape.mouthUpperUp_R:
				case global::Brilemex.Serialization.FaceBlendShape.noseSneer_L:
				case global::Brilemex.Serialization.FaceBlendShape.noseSneer_R:
				case global::Brilemex.Serialization.FaceBlendShape.tongueOut:
				// The viseme values share the same null result. IsExtended has no case for them
				// and throws.
				case global::Brilemex.Serialization.FaceBlendShape.viseme_sil:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_PP:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_FF:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_TH:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_DD:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_kk:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_CH:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_SS:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_nn:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_RR:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_aa:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_E:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_I:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_O:
				case global::Brilemex.Serialization.FaceBlendShape.viseme_U:
					return null;
				default:
					// Reached only by values without a case. BlendShapeTables calls this method on
					// every kept enum value while its statics initialize, so a value reaching this
					// line makes that type's initializer fail.
					throw new ArgumentOutOfRangeException(nameof(faceBlendShape), faceBlendShape, null);
			}
		}
	}
}
