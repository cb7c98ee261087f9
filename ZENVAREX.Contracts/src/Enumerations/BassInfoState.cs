namespace ZENVAREX.Contracts.Enumerations
{
    /// <summary>
    /// Specifies the state of the BassInfo Lib Instance.
    /// </summary>
    public enum BassInfoState
    {
        /// <summary>
        /// Progresses from initial to in progress to finished.
        /// </summary>
        IsInitial,
        IsInProgress,
        IsFinished
    }
}
