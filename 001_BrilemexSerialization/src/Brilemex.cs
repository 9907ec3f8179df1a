/*
 * Describes one brilemex entry of a project: its id, model type, path, user name, color index,
 * T-pose import flag, eye remapping ranges and per-blend-shape remapping list. Upgrade copies
 * scalars and strings and converts each nested part through its own Upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization.V46;

namespace Brilemex.Serialization {
	public sealed class Brilemex {
		[NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
		          public int                            ColorIndex                     { get; set; }
		          public bool                           EnforceTPoseOnImport           { get; set; }
		          public int                            Id                             { get; set; }
		[NotNull] public EyeRemapValues                 LeftEyeRemapValues             { get; set; }
		          public BrilemexModelType            ModelType                      { get; set; }
		[NotNull] public string                         Path                           { get; set; }
		[NotNull] public EyeRemapValues                 RightEyeRemapValues            { get; set; }
		[NotNull] public string                         UserName                       { get; set; }

		public static Brilemex Upgrade([NotNull] V46.Brilemex old) {
			// The ModelType cast keeps the underlying number, so each V46 value lands on the
			// BrilemexModelType member with that same number. The remapping list is rebuilt in the
			// same order; a null list or null eye values make this throw.
			return new Brilemex {
				Id        = old.Id,
				ModelType = (BrilemexModelType) old.ModelType,
				Path      = old.Path,
				AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
				LeftEyeRemapValues             = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
				RightEyeRemapValues            = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
				EnforceTPoseOnImport           = old.EnforceTPoseOnImport,
				UserName                       = old.UserName,
				ColorIndex                     = old.ColorIndex
			};
		}
	}
}
