/*
 * Holds one named constant, WELRIVEL, fixed at the value 143.
 */
namespace BelbeRio.Base
{
    public enum ePro
    {
        WELRIVEL = 143
    }
}
