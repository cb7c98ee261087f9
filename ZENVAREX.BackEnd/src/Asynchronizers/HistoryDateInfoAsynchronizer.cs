/*
 * Specializes the generic Asynchronizer for DateTime values, using the background-thread and
 * unlocked-thread options.
 */
using ZENVAREX.Contracts.Patterns;
using System;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    public class HistoryDateInfoAsynchronizer : Asynchronizer<DateTime>
    {
        public HistoryDateInfoAsynchronizer() : base(ThreadOptions.IsBackgroundThread, LockOptions.UnlockedThread) { }
    }
}
