/*
 * Enumerates twenty-one joint kinds, Joint0 through Joint20, each valued by its own suffix, so the
 * values are contiguous and can index a 21-element array.
 */
namespace Brilemex
{
    public enum JointKind
    {
        Joint0 = 0,
        Joint1 = 1,
        Joint2 = 2,
        Joint3 = 3,
        Joint4 = 4,
        Joint5 = 5,
        Joint6 = 6,
        Joint7 = 7,
        Joint8 = 8,
        Joint9 = 9,
        Joint10 = 10,
        Joint11 = 11,
        Joint12 = 12,
        Joint13 = 13,
        Joint14 = 14,
        Joint15 = 15,
        Joint16 = 16,
        Joint17 = 17,
        Joint18 = 18,
        Joint19 = 19,
        Joint20 = 20,
    }
}
