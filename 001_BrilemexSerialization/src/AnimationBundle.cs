/*
 * Groups all animation data of one take: body, foot contacts and face are always set, while audio,
 * lip sync and video may be absent. Upgrade builds it from a V46.AnimationBundle by calling each
 * part's own Upgrade.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
	public sealed class AnimationBundle {
		[CanBeNull] public AudioClipAnimation Audio      { get; set; }
		[NotNull]   public BodyAnimation      Body       { get; set; }
		[NotNull]   public FootContactAnimation FootContacts { get; set; }
		[CanBeNull] public LipSyncAnimation   LipSync    { get; set; }
		[NotNull]   public FaceAnimation      Face       { get; set; }
		[CanBeNull] public VideoAnimation     Video      { get; set; }


		[NotNull]
		public static AnimationBundle Upgrade([NotNull] V46.AnimationBundle old) {
			// Video, Audio and LipSync are upgraded only when present and stay null otherwise;
			// Face comes from SmoothedFace and Body from CleanBody, and those Upgrade methods,
			// like FootContactAnimation's, turn a null into empty data.
			return new AnimationBundle {
				Video        = old.Video        != null ? VideoAnimation     .Upgrade(old.Video       ) : null,
				Audio        = old.Audio        != null ? AudioClipAnimation .Upgrade(old.Audio       ) : null,
				Face         = FaceAnimation          .Upgrade(old.SmoothedFace),
				LipSync      = old.LipSync      != null ? LipSyncAnimation   .Upgrade(old.LipSync     ) : null,
				Body         = BodyAnimation          .Upgrade(old.CleanBody),
				FootContacts = FootContactAnimation   .Upgrade(old.FootContacts)
			};
		}
	}
}
