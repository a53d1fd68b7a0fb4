using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RCFGEngine;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for FinishPage.xaml
    /// </summary>
    public partial class FinishPage : System.Windows.Controls.UserControl
    {
        public ImageBrush bkgnd;

        public FinishPage()
        {
            InitializeComponent();
            
            // FindResource throws if the "FinishBkgnd" key is not found, so the page cannot be
            // built without that resource.
            bkgnd = (ImageBrush)this.FindResource("FinishBkgnd");
        }


        /// <summary>   Cleanup the cert_options.htm and the log files. These
        ///             actions are performed on close of the UI.     </summary>
        public bool Cleanup()
        {
            FileInfo cert_options = new FileInfo(App.BasePath + @"\Resources\cert_options.htm");
            if (cert_options.Exists)
            {
                // Delete can still throw if the file is in use, which aborts the rest of the
                // cleanup.
                cert_options.Delete();
            }

            //remove the log files.
            FileInfo fi = new FileInfo(App.BasePath + @"\RCFG.log");
            if(fi.Exists)
                fi.Delete();
            FileInfo fu = new FileInfo(App.BasePath + @"\RCFGCertUtilityExceptions.log");
            if (fu.Exists)
                fu.Delete();

            // Always true; a failure surfaces as an exception, never as false.
            return true;
        }
    }
}
