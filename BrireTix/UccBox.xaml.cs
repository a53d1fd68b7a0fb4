/*
 * Dialog that edits a list of domains, seeded from the caller's list minus the entry that matches
 * the selected provisioning server name. Typed domains need at least three dot-separated parts and
 * pass the same character filter as the domain page. On OK the list box contents are copied into
 * UCCDomainList, while Cancel empties that list. The caller therefore reads the outcome from both
 * the dialog result and the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for UccBox.xaml
    /// </summary>
    public partial class UccBox : Window
    {
        private List<string> _UCCDomainList;

        public List<string> UCCDomainList
        {
            get { return _UCCDomainList; }
            set { _UCCDomainList = value; }
        }

        public UccBox(Window parentWindow,List<string>DomainList,string SelectedFQDN)
        {
            // Position is set before InitializeComponent and reads parentWindow directly, so a
            // null parent throws here, unlike MsgBox.
            this.Left = parentWindow.Left + 75;
            this.Top = parentWindow.Top + 50;
            _UCCDomainList = new List<string>();  
            InitializeComponent();
            foreach (string s in DomainList)
            {
                // Exact, case-sensitive match: with SelectedFQDN
                // "provisionserver.corp.example.com", the entry "corp.example.com" is left out and
                // the others are shown.
                string domainLookup = "provisionserver." + s;
                if (domainLookup != SelectedFQDN)
                { 
                    domainListBox.Items.Add(s); 
                }
            }           
        }

        private void UccBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            domainTextBox.Text = domainTextBox.Text.Trim();
            if (ValidateDomainFormat(domainTextBox.Text))
            {
                if (!IsDomainInListBox(domainTextBox.Text))
                {
                    domainListBox.Items.Add(domainTextBox.Text);
                    domainTextBox.Clear();
                }
            }
            else
            {
                domainTextBox.Select(0, domainTextBox.Text.Length);
            }
        }

        private void buttonRemove_Click(object sender, RoutedEventArgs e)
        {
            if (domainListBox.SelectedIndex != -1)
            {
                // The removed entry is copied into an empty text box so it can be edited and added
                // back; text already in the box is kept.
                if (domainTextBox.Text == "")
                {
                    domainTextBox.Text = domainListBox.SelectedItem.ToString();
                }
                domainListBox.Items.Remove(domainListBox.SelectedItem);
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // The list is cleared and refilled rather than replaced, so a list the caller assigned
            // through the setter receives the entries.
            UCCDomainList.Clear();
            foreach (string s in domainListBox.Items)
            {
                UCCDomainList.Add(s);
            }
            this.DialogResult = true;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel leaves UCCDomainList empty, discarding any earlier contents.
            UCCDomainList.Clear();
            this.DialogResult = false;
            this.Close();
        }

        private void domainTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsDomainInputAllowed(e.Text);
        }

        // Is the domain name already in list box
        private bool IsDomainInListBox(string domainName)
        {
            foreach (string s in domainListBox.Items)
            {
                // CompareTo is case-sensitive, so entries that differ only in case count as
                // distinct.
                if (domainName.CompareTo(s) == 0) return true;
            }
            return false;
        }

        // Verify that the Domain name is in the proper format - needs at least three dot-separated parts
        private bool ValidateDomainFormat(string domain)
        {
            // Unanchored, needing three dot-separated non-blank runs: "a.b.c" passes and
            // "example.com" fails. Spaces are rejected by HasBlanks.
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"\S+[.]\S+[.]\S+");
            if ((!rx.IsMatch(domain)) || HasBlanks(domain))
            {
                // GetWindow(this) returns this dialog, so the warning is placed relative to it.
                MsgBox msgBox = new MsgBox(GetWindow(this), (int)Icons.warning,
                    BrireTix.Properties.Resources.DomainError, BrireTix.Properties.Resources.OK, null);
                msgBox.ShowDialog();
                return false;
            }
            return true;
        }

        // Check to see if a character string is an allowable Domain character
        private bool IsDomainInputAllowed(string domain)
        {
            foreach (char c in domain.ToCharArray())
            {
                if ((!Char.IsLetterOrDigit(c)) && (c != '_') && (c != '.'))
                {
                    return false;
                }
            }
            return true;
        }

        private bool HasBlanks(string str)
        {
            if (str.IndexOf(' ') != -1)
            {
                return true;
            }
            return false;
        }
    }
}
