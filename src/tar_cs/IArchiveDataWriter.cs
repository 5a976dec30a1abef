using System;

namespace tar_cs
{
    /// <summary>
    /// Delegate defintion for the function that will commit the data
    /// to the tar archive. It is used in WriteData(...).
    /// </summary>
    /// <param name="writer"></param>
    public delegate void WriteDataDelegate(IArchiveDataWriter writer);

    /// <summary>
    /// An output stream to store the bytes of the added
    /// file in the archive.
    /// </summary>
    public interface IArchiveDataWriter
    {
        /// <summary>
        /// Writes a sequence of bytes to the current stream.
        /// </summary>
        int Write(byte[] buffer, int count);

        /// <summary>
        /// Gets a value indicating whether the underlying stream supports writing.
        /// </summary>
        bool CanWrite { get; }
    }
}
