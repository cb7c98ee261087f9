using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;
using System.Collections.Generic;
using System.IO;

namespace ZENVAREX.BackEnd.Splitters
{
    /// <summary>
    /// Specializes the generic SplitArguments pattern for a FileInfo sequence paired with a
    /// WaitListInfo.
    /// </summary>
    public class FileInfosWaitListInfoSplitter : SplitArguments<IEnumerable<FileInfo>, WaitListInfo>
    {
    }
}
