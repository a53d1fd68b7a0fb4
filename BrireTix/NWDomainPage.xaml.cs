/*
 * Wizard page where the user builds a list of network domains, either by typing them or by
 * detecting them through DomainScout.DetectDhcpList. The page reports a navigation-button state
 * for WizardStepPage.Domain through the callback supplied at construction. It reports BackOnly
 * when removal or loading finds the list empty, and NextBack after an add, a successful detection
 * or loading with entries. DomainList, DomainCount, CFGServers and the suffix checks let the host
 * read the result. Preview-input handlers limit what can be typed into the two boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BrireTix
{
    /// <summary> 
    /// Interaction logic for NWDomainPage.xaml
    /// </summary>
    public partial class NWDomainPage : UserControl
    {
        /// <summary>
        /// Shared buffer: GetDomains hands it to DetectDhcpList and reads it back, and the
        /// DomainList getter clears and refills it, so both work on the same instance.
        /// </summary>
        private List<string> m_domainList = new List<string>();
        public ImageBrush bkgnd;
        protected MainWindow.MainWindowCallback m_mainCallback;

        public NWDomainPage(MainWindow.MainWindowCallback CallbackFunc)
        {
            InitializeComponent();
            bkgnd = (ImageBrush)FindResource("NWDomainBkgnd");
            m_mainCallback = CallbackFunc;
        }

        // ================================
        // Event Handlers
        // ================================

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            // The trimmed text is written back first, so leading or trailing spaces never reach
            // validation or the list.
            domainTextBox.Text = domainTextBox.Text.Trim();
            if (ValidateDomainFormat(domainTextBox.Text))
            {
                // A duplicate is ignored with no message and its text stays in the box; the
                // comparison is case-sensitive, so Example.com and example.com can both be added.
                if (!IsDomainInListBox(domainTextBox.Text))
                {
                    domainListBox.Items.Add(domainTextBox.Text);
                    domainTextBox.Clear();
                    m_mainCallback(WizardStepPage.Domain, (Int32)MainWindow.NavigateButtonsStates.NextBack);
                }
            }
            else
            {
                // ValidateDomainFormat has already shown the error box; selecting the text lets
                // the user overwrite it directly.
                domainTextBox.Select(0, domainTextBox.Text.Length);
            }
            domainTextBox.Focus();
        }

        private void buttonRemove_Click(object sender, RoutedEventArgs e)
        {
            domainListBox.Items.Remove(domainListBox.SelectedItem);
            if (domainListBox.Items.Count == 0)
            {
                m_mainCallback(WizardStepPage.Domain, (Int32)MainWindow.NavigateButtonsStates.BackOnly);
            }
        }

        public bool ValidateDomainFormat(string domain)
        {
            // Needs a non-blank character, a dot and another non-blank character somewhere:
            // "corp.local" passes, "corp" and "corp." fail. HasBlanks then rejects any embedded
            // space the unanchored regex would allow.
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"\S[.]\S");
            if ((!rx.IsMatch(domain)) || HasBlanks(domain))
            { 
                MsgBox msgBox = new MsgBox(Window.GetWindow(this), (int)Icons.warning,
                    BrireTix.Properties.Resources.DomainError, BrireTix.Properties.Resources.OK, null);
                msgBox.ShowDialog();
                return false;
            }
            return true;
        }

        private void buttonDomainDetect_Click(object sender, RoutedEventArgs e)
        {
            bool? result;
            MsgBox msgBox = new MsgBox(Window.GetWindow(this), (int)Icons.none,
                                        BrireTix.Properties.Resources.DomainWait,
                                        BrireTix.Properties.Resources.OK,
                                        BrireTix.Properties.Resources.Cancel);
            result = msgBox.ShowDialog();
            // Only OK proceeds; Cancel gives false and a box closed without a button gives null,
            // both leaving the list unchanged.
            if (result == true)
            {
                this.Cursor = Cursors.Wait;
                if (GetDomains())
                {
                    m_mainCallback(WizardStepPage.Domain, (Int32)MainWindow.NavigateButtonsStates.NextBack);
                }
                this.Cursor = Cursors.Arrow;
            }
        }


        // ================================
        // Utilities
        // ================================


        private bool GetDomains()
        {
            // On success each entry in m_domainList is added unless already listed, and true is
            // returned even if nothing new was added, so the caller still reports NextBack.
            if (RCFGEngine.DomainScout.DetectDhcpList(m_domainList))
            {
                foreach (string s in m_domainList)
                {
                    if (!IsDomainInListBox(s))
                    {
                        domainListBox.Items.Add(s);
                    }
                }
                return true;
            }
            else
            {
                MsgBox msgBox = new MsgBox(Window.GetWindow(this), (int)Icons.warning,
                    BrireTix.Properties.Resources.DomainDetect, BrireTix.Properties.Resources.OK, null);
                msgBox.ShowDialog();
                return false;
            }
        }

        // Is the domain name already in list box
        private bool IsDomainInListBox(string domainName)
        {
            foreach (string s in domainListBox.Items)
            {
                if (domainName.CompareTo(s) == 0) return true;
            }
            return false;
        }

        
        private void DomainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every load, so returning to the page re-enables Next only when domains
            // remain.
            if (domainListBox.Items.Count == 0)
            {
                m_mainCallback(WizardStepPage.Domain, (Int32)MainWindow.NavigateButtonsStates.BackOnly);
            }
            else
            {
                m_mainCallback(WizardStepPage.Domain, (Int32)MainWindow.NavigateButtonsStates.NextBack);
            }
        }

        public List<string> DomainList
        {
            get
            {
                // Rebuilt from the list box on every read and returned as the shared m_domainList,
                // so a list kept from an earlier read changes with the next read.
                m_domainList.Clear();
                for (int i = 0; i < domainListBox.Items.Count; i++)
                {
                    m_domainList.Add(domainListBox.Items[i].ToString());
                }
                return m_domainList;
            }
        }

        public int DomainCount()
        {
            return domainListBox.Items.Count;
        }

        public int CFGServers
        {
            get
            {
                // pasted text passes no input check, and a long number overflows: either counts as the default, 1
                int servers;
                return Int32.TryParse(cfgServers.Text, out servers) ? servers : 1;
            }
        }

        /// <summary>
        /// Case-insensitive, and an empty list returns true: "a.example.NET" passes,
        /// "a.example.org" fails.
        /// </summary>
        public bool AreFirstLevelDomainsDotComOrDotNet()
        {
            foreach (string s in domainListBox.Items)
            {
                if (!s.ToLower().EndsWith(".net") && (!s.ToLower().EndsWith(".com")))
                {
                    return false;
                }
            }
            return true;
        }

        public bool AreDomainsSuffixTheSame()
        {
            // Needs at least one item, and the first entry must contain a dot, since this reads
            // Items[0] and its last two parts: "a.corp.com" gives "corp.com". The match is a plain
            // suffix test, so "b.mycorp.com" also passes.
            string[] s1 = domainListBox.Items[0].ToString().Split('.');
            string testStr = (s1[s1.Length - 2] + "." + s1[s1.Length - 1]).ToLower();
            foreach (string s in domainListBox.Items)
            {
                if (!s.ToLower().EndsWith(testStr))
                {
                    return false;
                }
            }
            return true;
        }


        // Check to see if a character string is an allowable character for entry of MAX CFG Servers (digits 1-9 only)
        public bool IsCfgServerInputAllowed(string text)
        {
            foreach (char c in text.ToCharArray())
            {
                // A zero in any position is refused, so values such as 10 cannot be typed.
                // Char.IsDigit also accepts non-ASCII decimal digits, which Int32.TryParse does
                // not parse, so CFGServers then falls back to 1.
                if ((!Char.IsDigit(c)) || (c == '0'))
                {
                    return false;
                }
            }
            return true;
        }

        // Check to see if a character string is an allowable Domain character
        public bool IsDomainInputAllowed(string domain)
        {
            foreach (char c in domain.ToCharArray())
            {
                // Letters, digits, underscore and dot only; hyphens and spaces are refused as
                // typed.
                if ((!Char.IsLetterOrDigit(c)) && (c != '_') && (c != '.'))
                {
                    return false;
                }
            }
            return true;
        }

        public bool HasBlanks(string str)
        {
            // Looks only for the space character; tabs and other whitespace are not counted.
            if (str.IndexOf(' ') != -1)
            {
                return true;
            }
            return false;
        }

        private void cfgServers_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsCfgServerInputAllowed(e.Text);
        }

        // Handle the situation when the Max cfg number is not a valid number by making it one
        public void cfgServers_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            cfgServers.Text = cfgServers.Text.Trim();
            // After trimming, an empty box or one with an inner space is reset to 1, the same
            // fallback CFGServers uses.
            if ((cfgServers.Text.Length == 0) || HasBlanks(cfgServers.Text))
            {
                cfgServers.Text = "1";
            }
        }
        public void domainTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsDomainInputAllowed(e.Text);
        }
    }
}
