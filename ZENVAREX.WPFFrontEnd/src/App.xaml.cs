namespace ZENVAREX.WPFFrontEnd
{
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using Contracts;

    /// <summary>
    /// Starts the splash screen on a thread of its own, then opens the main window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Set before the main window is created; MainWindow reports its progress here while it
        /// loads, and ends the splash screen when it has loaded.
        /// </summary>
        public static ISplashScreen SplashScreen = null;

        /// <summary>
        /// The splash window gets an STA thread with its own dispatcher, because
        /// SplashScreenWindow.LoadCompleted shuts that dispatcher down. The main window is created
        /// only when the splash screen is set, and as the first window of this thread it becomes
        /// the application's main window.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            ManualResetEvent splashScreenShown = new ManualResetEvent(false);
            Thread splashScreenThread = new Thread(() =>
            {
                SplashScreenWindow splashScreenWindow = new SplashScreenWindow();
                SplashScreen = splashScreenWindow;
                splashScreenWindow.Show();
                splashScreenShown.Set();
                Dispatcher.Run();
            });
            splashScreenThread.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the process alive if the main window never loads.
            splashScreenThread.IsBackground = true;
            splashScreenThread.Start();
            splashScreenShown.WaitOne();

            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
        }
    }
}
