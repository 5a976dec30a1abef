namespace tar_cs
{
    /// <summary>
    /// Documentation:
    /// http://www.gnu.org/software/tar/manual/html_node/Standard.html
    /// Listing Entry Types
    /// SSupported Entired Types:
    /// https://msdn.microsoft.com/en-us/library/system.formats.tar.tarentrytype(v=vs.110).aspx
    /// https://en.wikipedia.org/wiki/Tar_(computing)#UStar_format
    /// </summary>
    public enum EntryType : byte
    {
        /// <summary>
        /// File is the zero byte, while the other types are the ASCII digits '0' to '6'.
        /// FileObsolete also marks a regular file.
        /// </summary>
        File = 0x00,
        FileObsolete = 0x30,
        HardLink = 0x31,
        SymLink = 0x32,
        CharDevice = 0x33,
        BlockDevice = 0x34,
        Directory = 0x35,
        Fifo = 0x36
    };
}
