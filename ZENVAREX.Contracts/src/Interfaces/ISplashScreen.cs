namespace ZENVAREX.Contracts
{
    /// <summary>
    /// The splash screen shown while the main window loads; it runs on a thread of its own.
    /// </summary>
    public interface ISplashScreen
    {
        void SetProgressMessage(string message);
        void SetVersionMessage(string message);
        void LoadCompleted();
    }
}
