/*
 * Wizard welcome page whose constructor only loads its markup and the welcomeBkgnd brush into the
 * public bkgnd field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrireTix
{
    /// <summary> 
    /// Interaction logic for WelcomePage.xaml
    /// </summary>
    public partial class WelcomePage : UserControl
    {
        public ImageBrush bkgnd;

        public WelcomePage()
        {
            InitializeComponent();
            bkgnd = (ImageBrush)FindResource("welcomeBkgnd");
        }
    }
}
