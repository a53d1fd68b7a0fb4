using System;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for App.xaml: the start of the utility
    /// </summary>
    public partial class App : Application
    {
        private bool m_usageMode = false;

        /// <summary>
        /// Run by the splash window in the background; it decides the usage mode
        /// </summary>
        public SplashWindow.AsyncAppInitialize AppInitialize;

        public App()
        {
            AppInitialize = new SplashWindow.AsyncAppInitialize(DetermineUsageMode);
        }

        /// <summary>
        /// The folder that resources and logs are under, the engine's BasePath too
        /// </summary>
        public static string BasePath
        {
            get { return Environment.CurrentDirectory; }
        }

        public static new App Current
        {
            get { return (App)Application.Current; }
        }

        public string VersionInfo()
        {
            return "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            // resources and logs are beside BrireTix.exe, wherever it is started from
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Keeps the app alive when the splash dialog, the only window so far, closes before
            // the main window exists.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            new SplashWindow().ShowDialog();

            MainWindow window = new MainWindow(m_usageMode);
            if (window.IsVisible)
            {
                MainWindow = window;
                // Only a window that stayed open becomes the main window; from then on, closing it
                // ends the app.
                ShutdownMode = ShutdownMode.OnMainWindowClose;
            }
            else
            {
                // MainWindow closed itself: RCFG.xml could not be read
                Shutdown();
            }
        }

        /// <summary>
        /// certreq -new leaves a pending request in the current user's REQUEST store:
        /// then the user returns to install the certificate response
        /// </summary>
        private void DetermineUsageMode(SplashWindow window)
        {
            X509Store store = new X509Store("REQUEST", StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            // True when at least one pending request is in the store, so the user is installing a
            // response; an empty store means a new request.
            m_usageMode = (store.Certificates.Count > 0);
            store.Close();
        }
    }
}
