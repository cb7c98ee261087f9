/*
 * Declares nothing itself; all behavior comes from SplitArguments with playlist items and
 * wait-list info.
 */
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;
using System.Collections.Generic;

namespace ZENVAREX.BackEnd.Splitters
{
    public class PlaylistItemsWaitListInfoSplitter : SplitArguments<IEnumerable<PlaylistItem>, WaitListInfo> { }
}
