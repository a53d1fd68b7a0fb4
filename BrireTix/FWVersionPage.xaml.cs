using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using RCFGEngine;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for FWVersionPage.xaml
    /// </summary>
    public partial class FWVersionPage : UserControl
    {
        #region Private Fields
        /// <summary>
        /// Both values are bucket markers, not real counts. Only their difference matters:
        /// HighNumberOf22 and HighNumberOf30 compare against HIGH_NUM to tell "~50+" apart from
        /// "~1-50", so the two must stay distinct and nonzero.
        /// </summary>
        private const int LOW_NUM = 50; //  dont see anything exceeding 50 so using this, no specific reason to make it 50
        private const int HIGH_NUM = 51; //  dont see anything exceeding 50 so using this, no specific reason to make it 51
        #endregion

        #region Public Members
        public ImageBrush bkgnd;
        #endregion

        #region Constructor
        public FWVersionPage()
        {
            InitializeComponent();
            // FindResource throws if the "FWBkgnd" key is not found, and the cast throws if that
            // resource is not an ImageBrush. It runs after InitializeComponent so that resources
            // declared in the page's XAML are already loaded.
            bkgnd = (ImageBrush)FindResource("FWBkgnd");
        }
        #endregion

        /// <summary>
        /// Returns false after a modal notice when every dropdown maps to 0, so the caller can keep
        /// the user on this page; returns true otherwise.
        /// </summary>
        public bool nextButton_Click()
        {
            // Make sure at least some AMT systems exist.
            if (FW20Count == 0 &&
                FW21Count == 0 &&
                FW22Count == 0 &&
                FW25Count == 0 &&
                FW26Count == 0 &&
                FW30Count == 0 &&
                FW32Count == 0 &&
                FW40Count == 0 &&
                FW50Count == 0)
            {
                // The dialog blocks until it is dismissed, so the false result reaches the caller
                // only afterwards.
                MsgBox msg = new MsgBox( Window.GetWindow(this), 
                    MsgBox.Type.Information,
                    BrireTix.Properties.Resources.AMTZero, 
                    BrireTix.Properties.Resources.OK );
                msg.ShowDialog();
                return false;
            }
            return true;
        }

        #region Public Properties
            /// <summary>
            /// Interpret user selection from dropdown for the version 20 AMT systems
            /// </summary>
            public int FW20Count
            {
                get
                {
                    // The box text must match "~1-50" or "~50+" exactly. Any other text, including
                    // an empty box, counts as 0, so renaming a dropdown item in the XAML silently
                    // turns that version into "no systems".
                    if (fw20Box.Text.CompareTo("~1-50") == 0)
                    {
                        return LOW_NUM;
                    }
                    else if (fw20Box.Text.CompareTo("~50+") == 0)
                    {
                        return HIGH_NUM;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            /// <summary>
            /// Interpret user selection from dropdown for the version 21 AMT systems
            /// </summary>
            public int FW21Count
            {
                get
                {
                    // Same text-to-bucket mapping as FW20Count.
                    if (fw21Box.Text.CompareTo("~1-50") == 0)
                    {
                        return LOW_NUM;
                    }
                    else if (fw21Box.Text.CompareTo("~50+") == 0)
                    {
                        return HIGH_NUM;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            /// <summary>
            /// Interpret user selection from dropdown for the version 22 AMT systems
            /// </summary>
            public int FW22Count
            {
                get
                {
                    // Same text-to-bucket mapping as FW20Count.
                    if (fw22Box.Text.CompareTo("~1-50") == 0)
                    {
                        return LOW_NUM;
                    }
                    else if (fw22Box.Text.CompareTo("~50+") == 0)
                    {
                        return HIGH_NUM;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            /// <summary>
            /// Interpret user selection from dropdown for the version 25 AMT systems
            /// </summary>
            public int FW25Count
            {
                get
                {
                    // Same text-to-bucket mapping as FW20Count.
                    if (fw25Box.Text.CompareTo("~1-50") == 0)
                    {
                        return LOW_NUM;
                    }
                    else if (fw25Box.Text.CompareTo("~50+") == 0)
                    {
                        return HIGH_NUM;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        
            /// <summary>
            /// Interpret user selection from dropdown for the version 26 AMT systems
            /// </summary>
            public int FW26Count
            {
                get
                {
                    // Same text-to-bucket mapping as FW20Count.
                    if (fw26Box.Text.CompareTo("~1-50") == 0)
                    {
                        return LOW_NUM;
                    }
                    else if (fw26Box.Text.CompareTo("~50+") == 0)
                    {
                        return HIGH_NUM;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            /// <summary>
            /// Interpret user selection from dropdown for the version 30 AMT systems
            /// </summary>
            public int FW30Count
            {
                get
                {
                    // Same text-to-bucket mapping as FW20Count.
                    if (fw30Box.Text.CompareTo("~1-50") == 0)
                    {
                        return LOW_NUM;
                    }
                    else if (fw30Box.Text.CompareTo("~50+") == 0)
                    {
                        return HIGH_NUM;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            /// <summary>
            /// Interpret user selection from dropdown for the version 32 AMT systems
            /// </summary>
            public int FW32Count
            {
                get
                {
                    // Same text-to-bucket mapping as FW20Count.
                    if (fw32Box.Text.CompareTo("~1-50") == 0)
                    {
                        return LOW_NUM;
                    }
                    else if (fw32Box.Text.CompareTo("~50+") == 0)
                    {
                        return HIGH_NUM;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        
            /// <summary>
            /// Interpret user selection from dropdown for the version 40 AMT systems
            /// </summary>
            public int FW40Count
            {
                get
                {
                    // Same text-to-bucket mapping as FW20Count.
                    if (fw40Box.Text.CompareTo("~1-50") == 0)
                    {
                        return LOW_NUM;
                    }
                    else if (fw40Box.Text.CompareTo("~50+") == 0)
                    {
                        return HIGH_NUM;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        
            /// <summary>
            /// Interpret user selection from dropdown for the version 50 AMT systems
            /// </summary>
            public int FW50Count
            {
                get
                {
                    // Same text-to-bucket mapping as FW20Count.
                    if (fw50Box.Text.CompareTo("~1-50") == 0)
                    {
                        return LOW_NUM;
                    }
                    else if (fw50Box.Text.CompareTo("~50+") == 0)
                    {
                        return HIGH_NUM;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            /// <summary>
            /// Determines if user selected any 2.0/2.1/2.5 AMT systems
            /// </summary>
            public Boolean Any20_21_25_Systems()
            {
                if (FW20Count == 0 && FW21Count == 0 && FW25Count == 0)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Determines if user selected any 2.2 AMT systems
            /// </summary>
            public Boolean Any22_Systems()
            {
                if (FW22Count == 0)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Determines if user selected any 2.6 AMT systems
            /// </summary>
            public Boolean Any26_Systems()
            {
                if (FW26Count == 0)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Determines if user selected any 3.0 AMT systems
            /// </summary>
            public Boolean Any30_Systems()
            {
                if (FW30Count == 0)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Determines if user selected any 3.2 AMT systems
            /// </summary>
            public Boolean Any32_Systems()
            {
                if (FW32Count == 0)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Determines if user selected any 4.0 AMT systems
            /// </summary>
            public Boolean Any40_Systems()
            {
                if (FW40Count == 0)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Determines if user selected any 5.0 AMT systems
            /// </summary>
            public Boolean Any50_Systems()
            {
                if (FW50Count == 0)
                {
                    return false;
                }
                return true;
            }

        /// <summary>
        /// Determines if user selected only 2.0/2.1/2.5 AMT systems
        /// </summary>
        public Boolean All20_21_25_Systems()
        {
            // Only versions outside 2.0/2.1/2.5 are checked, so this is also true when nothing at
            // all is selected. nextButton_Click is what rules out the all-zero case.
            if (FW22Count != 0 || FW26Count != 0 || FW30Count != 0 || FW32Count != 0 || FW40Count != 0 || FW50Count != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines if user selected only 2.2 AMT systems
        /// </summary>
        public Boolean All22_Systems()
        {
            // Like the other All* checks, this is true when every box is 0. For example, all boxes
            // empty gives true here, in All20_21_25_Systems and in All30_Systems at once.
            if (FW20Count != 0 || FW21Count != 0 || FW25Count != 0 || FW26Count != 0 || FW30Count != 0 || FW32Count != 0 || FW40Count != 0 || FW50Count != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines if user selected only 3.0 AMT systems
        /// </summary>
        public Boolean All30_Systems()
        {
            // The 3.0 box itself is not tested, so an all-empty selection also returns true.
            if (FW20Count != 0 || FW21Count != 0 || FW22Count != 0 || FW25Count != 0 || FW26Count != 0 || FW32Count != 0 || FW40Count != 0 || FW50Count != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines if user selected ~50+ AMT 2.2 systems
        /// </summary>
        public Boolean HighNumberOf22()
        {
            // The result is true only for the "~50+" bucket (HIGH_NUM); "~1-50" and an empty box
            // both give false.
            if (FW22Count != 0)
            {
                if (FW22Count == HIGH_NUM)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Determines if user selected ~50+ AMT 3.0 systems
        /// </summary>
        public Boolean HighNumberOf30()
        {
            // The result is true only for the "~50+" bucket (HIGH_NUM); "~1-50" and an empty box
            // both give false.
            if (FW30Count != 0)
            {
                if (FW30Count == HIGH_NUM)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Event handler catches any selection made in the FW 3.0 drop down box
        /// </summary>
        private void fw30Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any number of FW 3.0 systems will require certificates to be installed so if
            // user selects one after starting a scan, notify them they will need to restart
            // scan.
            if (fw30Box.SelectedIndex != 0)
            {
                // The notice appears for every change to an entry other than the first, including
                // moving between "~1-50" and "~50+". Returning to the first entry shows nothing.
                MsgBox msg = new MsgBox( Window.GetWindow(this), 
                    MsgBox.Type.YesNo,
                    BrireTix.Properties.Resources.AMT3_0, 
                    BrireTix.Properties.Resources.OK  );
                msg.ShowDialog();
            }   
        }
        #endregion
    }
}
