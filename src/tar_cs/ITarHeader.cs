using System;

namespace tar_cs
{
    /// <summary>
    /// Encapsulates some of the metadata stored in a header entry of a tar archive.
    /// </summary>
    public interface ITarHeader
    {
        /// <summary>
        /// Gets or sets the name of the file represented by this header entry. This include path information, if any.
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Gets or sets the octal permissions of the file represented by this header entry.
        /// </summary>
        int Mode { get; set; }

        /// <summary>
        /// Gets or sets the id of the user that owns the file represented by this header entry.
        /// </summary>
        int UserId { get; set; }

        /// <summary>
        /// Gets or sets the user name for the entry file.
        /// A user name is the equivalent to a UID on linux.
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// Gets or sets the id of the group that owns the file in this header entry.
        /// </summary>
        int GroupId { get; set; }

        /// <summary>
        /// Gets or sets the group name for the entry file.
        /// A group name is the equivalent to a GID on linux.
        /// </summary>
        string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the size of the file.
        /// 
        /// The size will be 0 for any file with the isLink flag set to true.
        /// </summary>
        long SizeInBytes { get; set; }

        /// <summary>
        /// Gets or sets the last modification time of the file.
        /// </summary>
        DateTime LastModification { get; set; }

        /// <summary>
        /// The header size in bytes when converted to a tar header.
        /// </summary>
        int HeaderSize { get; }

        /// <summary>
        /// Gets or sets the type of the link.
        /// </summary>
        EntryType EntryType { get; set; }
    }
}
