using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// FileContents: a file handed to the management server (a virtual machine's definition to
    /// convert or import), its name and its bytes.
    /// </summary>
    [DataContract]
    public class FileContents
    {
        /// <summary>The file's name (its path relative to the folder it was taken from).</summary>
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public byte[] Contents { get; set; }
    }
}
