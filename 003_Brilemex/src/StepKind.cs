/*
 * Three step kinds valued zero to two; a default-initialised value is Step0.
 */
namespace Brilemex
{
    public enum StepKind
    {
        Step0 = 0,
        Step1 = 1,
        Step2 = 2,
    }
}
