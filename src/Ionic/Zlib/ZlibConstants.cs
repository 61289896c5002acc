namespace Ionic.Zlib
{
    /// <summary>
    /// A bunch of constants used in the Zlib interface.
    /// </summary>
    public static class ZlibConstants
    {
        /// <summary>
        /// The maximum number of window bits for the Deflate algorithm.
        /// </summary>
        public const int WindowBitsMax = 15; // 32K ; maximum LZ77 window size

        /// <summary>
        /// The default number of window bits for the Deflate algorithm.
        /// </summary>
        public const int WindowBitsDefault = WindowBitsMax;

        /// <summary> indicates everything is A-OK</summary>
        public const int Z_OK = 0;

        /// <summary> The end of the input data reached. </summary>
        public const int Z_STREAM_END = 1;

        /// <summary> Associated dictionary not specified. </summary>
        public const int Z_NEED_DICT = 2;

        /// <summary>used internally. </summary>
        public const int Z_STREAM_ERROR = -2;

        /// <summary>Input data was corrupted.</summary>
        public const int Z_DATA_ERROR = -3;

        /// <summary>Not documented in the zlib API.</summary>
        public const int Z_BUF_ERROR = -5;

        /// <summary>The default size of the working buffer.
        /// Defaults to 16384 bytes.</summary>
        public const int WorkingBufferSizeDefault = 16384;

        /// <summary>The minimum size of the working buffer.
        /// Currently it is 1024 bytes.</summary>
        public const int WorkingBufferSizeMin = 1024;
    }
}
