namespace Ionic.Zlib
{
    /// <summary>
    ///   An enum to specify the direction of transcoding - whether to compress or
    ///   decompress.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>Used to specify that the stream should compress the data.</summary>
        Compress = 0,

        /// <summary>Used to specify that the stream should decompress the data.</summary>
        Decompress = 1,
    }

    /// <summary>
    /// An enum to specify the level of compression to use when compressing data.
    /// </summary>
    public enum CompressionLevel
    {
        /// <summary>
        /// None means that the data will be simply stored, with no change at all.
        /// If you are producing ZIPs for archive purposes, or transporting data over
        /// a network in which compression is performed independently, then this is what you want.
        /// </summary>
        None = 0,

        /// <summary>
        /// Same as None.
        /// </summary>
        Level0 = 0,

        /// <summary>
        /// The fastest but least effective compression.
        /// </summary>
        BestSpeed = 1,

        /// <summary>
        /// A synonym for BestSpeed.
        /// </summary>
        Level1 = 1,

        /// <summary>
        /// A little slower, but better, than level 1.
        /// </summary>
        Level2 = 2,

        /// <summary>
        /// A little slower, but better, than level 2.
        /// </summary>
        Level3 = 3,

        /// <summary>
        /// A little slower, but better, than level 3.
        /// </summary>
        Level4 = 4,

        /// <summary>
        /// A little slower than level 4, but with better compression.
        /// </summary>
        Level5 = 5,

        /// <summary>
        /// The default compression level, with a reasonable compromise between compression and speed.
        /// </summary>
        Default = 6,
        /// <summary>
        /// Pretty good compression!
        /// </summary>
        Level6 = 6,

        /// <summary>
        /// Better compression than Level6.
        /// </summary>
        Level7 = 7,

        /// <summary>
        /// Good compression!
        /// </summary>
        Level8 = 8,

        /// <summary>
        /// The "best" compression, where best means greatest reduction in size of the input data stream.
        /// This is also the slowest compression.
        /// </summary>
        BestCompression = 9,

        /// <summary>
        /// Same as BestCompression.
        /// </summary>
        Level9 = 9,
    }

    /// <summary>
    /// A enum for the flush mode used in the zlib compression codec.
    /// </summary>
    /// <remarks>
    ///  <para>
    ///  In ZLIB, data is flushed from the stream as it is written out in blocks of compressed data.
    ///  </para>
    ///
    ///  <para>
    ///  The <c>None</c> value of the FlushType indicates the basic case for zlib, that is,
    ///  no flush at all. The other values are used for doing an explicit flush of data to the stream.
    ///  </para>
    /// </remarks>
    public enum FlushType
    {
        /// <summary>Normal , no flush.</summary>
        None = 0,

        /// <summary>Use Z_PARTIAL_FLUSH in zlib stream.</summary>
        Partial,

        /// <summary>Use Z_SYNC_FLUSH in zlib stream.</summary>
        Sync,

        /// <summary>Use Z_FULL_FLUSH in zlib stream.</summary>
        Full,

        /// <summary>Finish the stream, ending the deflate/inflate - setting
        /// Z_FINISH in the zlib stream.</summary>
        Finish,
    }

    /// <summary>
    /// The compression strategy to use.
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The default strategy.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Use the <c>Filtered</c> strategy for data produced mostly by a filter or
        /// predictor.
        /// </summary>
        Filtered,

        /// <summary>
        /// Use the <c>HuffmanOnly</c> strategy to force the compressor to encode all data
        /// with Huffman encoding only (no Lempel-Ziv or string matching).
        /// </summary>
        HuffmanOnly,
    }
}
