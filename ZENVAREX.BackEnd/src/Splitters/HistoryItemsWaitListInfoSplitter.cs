using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;
using System.Collections.Generic;

namespace ZENVAREX.BackEnd.Splitters
{
    /// <summary>
    /// Dieser Baustein liefert für eine Liste von HistoryItems alle benötigten WaitListInformationen.
    /// </summary>
    public class HistoryItemsWaitListInfoSplitter : SplitArguments<IEnumerable<HistoryItem>, WaitListInfo>
    {
    }
}
