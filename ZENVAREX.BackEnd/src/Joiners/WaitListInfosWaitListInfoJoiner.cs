/*
 * Derives from JoinToMultipleArguments with a sequence of wait list entries and a single entry as
 * type arguments, adding no members.
 */
using System.Collections.Generic;

using ZENVAREX.Contracts.Patterns;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Joiners
{
    public class WaitListInfosWaitListInfoJoiner : JoinToMultipleArguments<IEnumerable<WaitListInfo>, WaitListInfo>
    {
        #region Public Constructors
        #endregion Public Constructors
    }
}
