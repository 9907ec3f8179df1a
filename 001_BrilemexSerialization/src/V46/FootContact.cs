/*
 * Holds one foot contact sample of three floats; Upgrade copies Time, Foot and Toes from the
 * previous format.
 */
namespace Brilemex.Serialization.V46
{

public sealed class FootContact
{
    public float Time       { get; set; }
    public float Foot       { get; set; }
    public float Toes       { get; set; }

    public static FootContact Upgrade(V45.FootContact old) =>
        new FootContact { Time = old.Time, Foot = old.Foot, Toes = old.Toes };
}

}
