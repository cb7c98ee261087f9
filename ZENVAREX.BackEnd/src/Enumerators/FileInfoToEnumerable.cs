/*
 * Specializes the generic ConvertToEnumerable pattern for FileInfo values, adding no members.
 */
using ZENVAREX.Contracts.Patterns;
using System.IO;

namespace ZENVAREX.BackEnd.Enumerators
{
    public class FileInfoToEnumerable : ConvertToEnumerable<FileInfo>
    {

    }
}
