using System;
using System.Timers;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Serialization;
using Ionic.Zip;
using RCFGEngine;
using RCFGEngine.src;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for ProgressPage.xaml
    /// </summary>
    public partial class ProgressPage : UserControl
    {
        #region Public Fields
        /// <summary>
        /// Seven brushes are loaded from this control's own Resources. A missing key leaves a null
        /// entry instead of throwing.
        /// </summary>
        public ImageBrush[]     progressStep = new ImageBrush[7];
        public const string     infoText = "Click here to read:\nIntel Privacy Statement\n\n\nThe time it will take to detect your environment" +
                                    " is dependent on the size of your network. This could take as little as several minutes or as long as several hours.";
        #endregion

        #region Private Fields

        private System.Timers.Timer _ProgressTimer;
        private StepMonitor m_stepMonitor = StepMonitor.Monitor;
        private MainWindow.MainWindowCallback MainWindowEventCallback;

        #endregion
        int counter;
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ProgressPage()
        {
            counter = 0;
            InitializeComponent();

            progressStep[0] = (ImageBrush)Resources["progress_0"];
            progressStep[1] = (ImageBrush)Resources["progress_1"];
            progressStep[2] = (ImageBrush)Resources["progress_2"];
            progressStep[3] = (ImageBrush)Resources["progress_3"];
            progressStep[4] = (ImageBrush)Resources["progress_4"];
            progressStep[5] = (ImageBrush)Resources["progress_5"];
            progressStep[6] = (ImageBrush)Resources["progress_6"];

            // This timer when enabled calls a method called "Progress_Tick" every 0.5 seconds
            _ProgressTimer = new System.Timers.Timer();
            _ProgressTimer.Elapsed += new ElapsedEventHandler(Progress_Tick);
            // Elapsed fires on a thread-pool thread, so each tick posts its work to the
            // dispatcher.
            _ProgressTimer.Interval = 500;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Event handler that is called everytime timer interval expires.
        /// </summary>
        private void Progress_Tick( object source, ElapsedEventArgs e )
        {
            // The string argument is unused, and counter is only read and changed on the UI
            // thread.
            Action<string> action = (string s) => 
            {
                systemCnt.Text = counter.ToString();

                // Because of the post-increment, the tick that shows 38 is the 39th one, about
                // 19.5 s after Start. Ticks already queued when it stops push counter past 38, so
                // the callback runs only once.
                if (counter++ == 38)
                {
                    // Stop timer execution
                    _ProgressTimer.Stop();
                    progressBar.Visibility = Visibility.Hidden;
                    // Modify the GUI as we are done with the progress bar and letting user know they
                    // can now save environment, run more scans, or move onto to next step of executing
                    // remote system.
                    textBlock1.Text = "Network detection completed.";
                    textBlock3.Text = "";
                    // MainWindowEventCallback is set only by setTimer, which must run before the
                    // timer starts.
                    MainWindowEventCallback(WizardStepPage.Progress, (int)EventCodes.CallbackWindowEventCodes.EndCLLoopCode);
                }
            };
            // trigger method within GUI thread
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, "Counting");
        }
        #endregion

        #region Public Properties 
        internal void setTimer( MainWindow.MainWindowCallback Callback )
        {
			progressBar.Visibility = Visibility.Visible;

			textBlock1.Text = "Your network environment is being determined.";
            textBlock3.Text = "When detection is complete, you can save the results for later and/or view the results to verify accuracy using the buttons below.";
            MainWindowEventCallback = Callback;
			// Resetting counter lets setTimer restart the whole sequence on the same page.
			counter = 0;
            systemCnt.Text = counter.ToString();
            
            _ProgressTimer.Start();
        }
        #endregion
    }
}
