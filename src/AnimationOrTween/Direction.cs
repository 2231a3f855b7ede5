/*
 * Three play directions whose values are -1, 0 and 1; Toggle is the zero default.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
