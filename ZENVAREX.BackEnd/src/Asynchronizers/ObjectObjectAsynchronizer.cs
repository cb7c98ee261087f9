/*
 * Derives from TaskAsynchronizer with object as both type arguments and adds no members of its
 * own.
 */
using ZENVAREX.Contracts.Patterns;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    public class ObjectObjectAsynchronizer : TaskAsynchronizer<object, object>
    {
        #region Public Constructors
        #endregion Public Constructors
    }
}
