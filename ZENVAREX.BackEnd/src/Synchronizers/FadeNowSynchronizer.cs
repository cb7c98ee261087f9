/*
 * Specializes the generic Synchronizer pattern for bool values, adding no members.
 */
using ZENVAREX.Contracts.Patterns;

namespace ZENVAREX.BackEnd.Synchronizers
{
    public class FadeNowSynchronizer : Synchronizer<bool>
    {
    }
}
