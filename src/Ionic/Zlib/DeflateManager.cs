/*
 * Declares two internal enums: four block-progress states and three deflate modes.
 */
namespace Ionic.Zlib
{
    internal enum BlockState
    {
        NeedMore = 0,
        BlockDone,
        FinishStarted,
        FinishDone,
    }

    internal enum DeflateFlavor
    {
        Store = 0,
        Fast,
        Slow,
    }
}
