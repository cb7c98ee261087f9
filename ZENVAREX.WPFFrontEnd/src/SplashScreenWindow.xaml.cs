/*
 * A WPF splash window whose progress and version text callers on any thread can set, ended by
 * shutting down its dispatcher.
 */
namespace ZENVAREX.WPFFrontEnd
	{
	using System;
	using System.Windows;
	using Contracts;

	/// <summary>
	///     Interaction logic for SplashScreenWindow.xaml
	/// </summary>
	public partial class SplashScreenWindow : Window, ISplashScreen
		{
		#region Constructors

		public SplashScreenWindow()
			{
			InitializeComponent();
			}

		#endregion

		#region implements methods

		public void SetProgressMessage(string message)
			{
			// Invoke runs the update on the window's own thread and waits, since WPF controls may
			// only change there.
			Dispatcher.Invoke(new Action(() => { ProgressTextBlock.Text = message; }));
			}

		public void SetVersionMessage(string message)
			{
			Dispatcher.Invoke(new Action(() => { VersionTextBlock.Text = message; }));
			}


		public void LoadCompleted()
			{
			// Ends this window's dispatcher loop rather than calling Close.
			this.Dispatcher.InvokeShutdown();
			}
		#endregion
		}
	}
