/*
 * Two choices: DoNothing is the zero default and EnableThenPlay is one.
 */
namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}
