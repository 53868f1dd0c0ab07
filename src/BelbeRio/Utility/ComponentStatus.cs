/*
 * State of a component: available, updated or outdated, starting at 0.
 */
namespace BelbeRio.Utility
{
    public enum ComponentStatus
    {
        Available = 0,
        Updated,
        Outdated
    }
}
