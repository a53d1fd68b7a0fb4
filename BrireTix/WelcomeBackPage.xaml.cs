/*
 * Shows the welcome-back wizard page and exposes its background image brush, looked up from
 * resources when the page is built.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms;
using RCFGEngine;
using Microsoft.Win32;


namespace BrireTix
{
    /// <summary>
    /// Interaction logic for WelcomeBackPage.xaml
    /// </summary>
    public partial class WelcomeBackPage : System.Windows.Controls.UserControl
    {
        public ImageBrush bkgnd;

        public WelcomeBackPage()
        {
            InitializeComponent();
            
            // Runs after InitializeComponent so the XAML-declared resources are loaded;
            // FindResource throws if the key is missing.
            bkgnd = (ImageBrush)this.FindResource("welcomeBackBkgnd");
        }
    }
}
