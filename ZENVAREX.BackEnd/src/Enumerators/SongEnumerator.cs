using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;

namespace ZENVAREX.BackEnd.Enumerators
{
    /// <summary>
    /// Wraps a single song into an enumerable.
    /// </summary>
    public class SongEnumerator : ConvertToEnumerable<SongInfo>
    {

    }
}
