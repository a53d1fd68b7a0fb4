using System;
using System.Windows;
using System.Windows.Controls;
using BrireTix;
using RCFGEngine;

namespace BrireTix
{
    /// <summary>   The splasch screen displayed when launching the tool </summary>
    public partial class SplashWindow : Window
    {
        //delegate for threading the initialize call
        public delegate void AsyncAppInitialize(SplashWindow window);

        /// <summary>   creates an instance of a splashwindow and attaches the loaded delegate.</summary>
        public SplashWindow()
        {
            // Required to initialize variables
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(Splash_Loaded);

            progVersion.Text = App.Current.VersionInfo();
        }

        /// <summary>   Loaded event handler. Allows the splash window to finish rendering by doing the initialize after
        ///             the window is loaded.</summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void Splash_Loaded(object sender, RoutedEventArgs e)
        {
            IAsyncResult aResult = null;

            // The string argument is ignored. It exists only to match the BeginInvoke call below.
            Action<string> CloseDelegate = (s) =>
            {
                Close();
            };

            AsyncCallback cb = ar => 
            {
                // EndInvoke rethrows any exception from initialization, here on the worker thread.
                App.Current.AppInitialize.EndInvoke(aResult);

                // The callback runs off the UI thread, so Close must be marshalled back through
                // the dispatcher.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, CloseDelegate, "calling delegate");

            };
            // Runs initialization asynchronously so the splash window keeps rendering. The window
            // closes only after initialization has finished.
            aResult = App.Current.AppInitialize.BeginInvoke(this, cb, null);


        }
    }
}
