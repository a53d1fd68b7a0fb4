using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms;
using RCFGEngine;
using System.IO;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for RecmdationPage.xaml
    /// </summary>
    public partial class RecmdationPage : System.Windows.Controls.UserControl
    {
        public ImageBrush bkgnd;

        RCFGEngineMain Engine = null;

        bool one_touch = false; //for one touch enrollement systems to be used in the cert options html

        public RecmdationPage(RCFGEngineMain engine)
        {
            InitializeComponent();

            bkgnd = (ImageBrush)this.FindResource("RecmndBkgnd");
            Engine = engine;
        }


        /// <summary>
        /// Setup with and display multiple cert options in an HTML file.
        /// </summary>
        private void ShowOptions()
        {
            // More than one displayed certificate selects the plural wording.
            int count = 0;
            foreach (Certificate cert in Engine.CertificateList)
            {
                if (cert.Display)
                {
                    count++;
                }
            }
            if (count > 1)
            {
                //The certificate options file is copied from source directory and edited. The
                // edited file gets copied to the working dir.
                UpdateHTMLcontent("\\resources\\cert_options.htm_", true);
            }
            else
            {
                UpdateHTMLcontent("\\resources\\cert_options.htm_", false);
            }
            // If the template is missing, UpdateHTMLcontent writes nothing, so any
            // cert_options.htm already on disk is shown.
            DisplayHTMLFile(App.BasePath + "\\resources\\cert_options.htm");
        }

        /// <summary>   Navigate to HTML file. </summary>
        /// <param name="filename">   The filename. </param>
        private void DisplayHTMLFile(String filename)
        {
            // The new browser is attached before the old one is disposed, so the host never holds
            // a disposed child.
            System.Windows.Forms.Control previousBrowser = windowsFormsHost.Child;
            System.Windows.Forms.WebBrowser browser1 = new System.Windows.Forms.WebBrowser();
            windowsFormsHost.Child = browser1;
            if (previousBrowser != null)
            {
                previousBrowser.Dispose();
            }
            browser1.Navigate(filename);
        }

        /// <summary>   Copy the html template and write the cert option lines after its marker lines. </summary>
        /// <param name="inputFilename">   Name of the input file. </param>
        /// <param name="MultipleOptions"> true for multiple options, false for just one option. </param>
        public void UpdateHTMLcontent(String inputFilename, Boolean MultipleOptions)
        {
            String baseFilename = App.BasePath + inputFilename;
            String copyFilename = App.BasePath + @"\resources\cert_options.htm";

            // A missing template returns silently with no message or trace.
            if (File.Exists(baseFilename) != true)
            {
                return;
            }

            try
            {
                int display_count = 1;
                String templine = "";
                String spanStr = "<p class=MsoNormal><span style='font-size:10.0pt;font-family:Tahoma'>";

                String bodyline2 = "&nbsp;</span></p><p></p>";

                // Reading and writing use the same encoding, so the template's characters are
                // copied through unchanged.
                using (var sReader = new StreamReader(baseFilename, System.Text.Encoding.Default))
                {
                    using (var sWriter = new StreamWriter(copyFilename, false, System.Text.Encoding.Default))
                    {
                        while ((templine = sReader.ReadLine()) != null)
                        {
                            // Each template line is copied before it is tested, so the inserted
                            // lines come right after their marker.
                            sWriter.WriteLine(templine);
                            // The match covers the whole line and is case-sensitive, so
                            // indentation or other spacing stops it.
                            if (templine.CompareTo("<div class=Section1>") == 0)
                            {
                                /* start of body tag */

                                //Write first line.
                                String append;

                                if (one_touch)
                                { append = "environment*."; }
                                else
                                { append = "environment."; }

                                string line1 = "Based on the information provided, the following options are available for your " + append +
                                    " Select the links below to review the descriptions of your options. You will have the opportunity on the following page to select one:";

                                string line1_single_cert_setup = "Based on the information provided, the following option is available for your " + append +
                                    " Select the link below to review the description of your option.";

                                sWriter.WriteLine(spanStr);

                                if (MultipleOptions)
                                    sWriter.WriteLine(spanStr + line1 + bodyline2);
                                else
                                {
                                    //Else line_1 is different for a single cert setup.
                                    sWriter.WriteLine(spanStr + line1_single_cert_setup + bodyline2);
                                }
                            }
                            // Only lines read from the template are tested. The "<p></p>" that
                            // bodyline2 ends with is written out, so it never triggers this again.
                            if (templine.CompareTo(@"<p></p>") == 0)
                            {
                                foreach (Certificate cert in Engine.CertificateList)
                                {
                                    if (cert.Display)
                                    {
                                        string tempUpdatedLine = spanStr +
                                        " <b> <a href=\"#opt" + display_count.ToString() + "\">" + cert.Name + "</a></b></span></p>";

                                        sWriter.WriteLine(tempUpdatedLine);
                                    }
                                    // This runs for hidden certificates too, so each anchor number
                                    // follows the position in CertificateList. Showing only
                                    // entries 0 and 3 gives #opt1 and #opt4.
                                    display_count++;
                                }
                                /* end of body tag */

                                string line1 = "*Not all certificate types are supported for all firmware versions in your environment. Review certificate options for restriction information by clicking on the link(s) above.";

                                // The footnote goes with the asterisk added to the opening line
                                // when one_touch is set.
                                if (one_touch)
                                {
                                    sWriter.WriteLine(bodyline2);
                                    sWriter.WriteLine(spanStr);
                                    sWriter.WriteLine(spanStr + line1);
                                }

                            }
                        }
                        sReader.Close();
                        sWriter.Close();
                    }
                }
            }
            catch (Exception e)//Catch exceptions
            {
                // Failures are only traced, and the page then shows whatever file is on disk.
                String output = String.Format("Error: {0}\n\nStackTrace:\n{1}",
                    e.Message,
                    e.StackTrace);

                RCFGdebug.Trace(output);
            }
        }

        /// <summary>   Check system inventory. </summary>
        /// <param name="fwPage">   [in,out] If non-null, the fw page. </param>
        /// <param name="domainPage">   [in,out]   If non-null, the domain page. </param>
        public void CheckSystemInventory(FWVersionPage fwPage, NWDomainPage domainPage)
        {
            // Clearing every flag stops an earlier pass, made before a Back, from adding options.
            foreach(Certificate cert in Engine.CertificateList)
            {
                cert.Display = false; //initialize to false.
            }

            //reset this variable so that a previous clicking of Back button does not leave the variable set to true.
            one_touch = false;

            // The first check that returns true ends the chain. Check22_Systems and
            // Check30_Systems can set flags and one_touch even when they return false, and
            // Check_OtherSystems then adds to those flags.
            if (Check20_21_25_Systems(fwPage))
            {
            }
            else if (OnlyOneDomain(domainPage))
            {
            }
            else if(Check22_Systems(fwPage))
            {
            }
            else if(Check30_Systems(fwPage, domainPage))
            {
            }
            else
            {
                Check_OtherSystems(fwPage, domainPage);
            }
            ShowOptions();
        }
        
        /// <summary>   return true if only 1 domain in the network. Will do a show option only if no fw checks
        ///            are performed. </summary>
        /// <param name="domainPage">   [in,out] If non-null, the domain page. </param>
        public bool OnlyOneDomain(NWDomainPage domainPage)
        {
            if (domainPage.DomainCount() == 1)
            {
                // CertificateList is indexed directly here and below up to 4, so it must hold at
                // least five entries.
                Engine.CertificateList[2].Display = true;   //Don't care about TableStakes Cert in this case.
                return true;
            }
            return false;
        }

        /// <summary>   Check 20 21 25 systems. </summary>
        /// <param name="fwPage">   [in,out] If non-null, the fw page. </param>
        public bool Check20_21_25_Systems(FWVersionPage fwPage)
        {
            bool ret = false;
            if (fwPage.Any20_21_25_Systems() && fwPage.All20_21_25_Systems())
            {
                // No Display flag is set, so a true result ends the chain with no option shown,
                // and Validate then skips the certificate pages.
                ret = true;
            }
            return ret;
        }

        /// <summary>   Check 22 systems. </summary>
        /// <param name="fwPage">   [in,out] If non-null, the fw page. </param>
        public bool Check22_Systems(FWVersionPage fwPage)
        {
            bool ret = false;

            if (fwPage.Any22_Systems())
            {
                // The wildcard option or one_touch is set even when the method returns false, and
                // both survive into the later checks.
                if (fwPage.HighNumberOf22())
                {
                    // When all 22 systems are 420 or greater and all 6.x systems are 652 or greater present UI with options
                    Engine.CertificateList[0].Display = true; //wildcard
                }
                else
                {
                    //Greenfield Enrollment system with less than 420 FW version. Do not affect UI.
                    one_touch = true;
                }

                //If we find any 22 system with less than 652 FW version in the network we do not show any options.
                if (fwPage.All22_Systems())
                {
                    // When every system is a 22, one_touch is cleared and the chain ends here.
                    Engine.CertificateList[0].Display = true; //wildcard
                    ret = true;
                    one_touch = false; //override this need.
                }
            }
            return ret;
        }

        /// <summary>   Check 30 systems. </summary>
        /// <param name="fwPage">   [in,out] If non-null, the fw page. </param>
        public bool Check30_Systems(FWVersionPage fwPage, NWDomainPage domainPage)
        {
            bool ret = false;

            if (fwPage.Any30_Systems())
            {
                // As soon as a 30 system is detected in the network, set a boolean that will
                //affect the cert_options.htm text
                one_touch = true;
                // one_touch stays set even when every system is a 30.
                if (fwPage.HighNumberOf30())
                {
                    // When all 30 systems are 317 or greater present UI with options
                    if (domainPage.AreDomainsSuffixTheSame())
                    {
                        // AreDomainsSuffixTheSame needs at least one domain, and a single domain
                        // never gets this far because OnlyOneDomain runs first.
                        if (domainPage.AreFirstLevelDomainsDotComOrDotNet())
                        {
                            Engine.CertificateList[0].Display = true; //wildcard
                            Engine.CertificateList[1].Display = true; //multidomain
                        }
                        else
                        {
                            Engine.CertificateList[4].Display = true; //multidomain_ext_trust_1024_sha2
                            Engine.CertificateList[3].Display = true; //multidomain_int_trust
                            Engine.CertificateList[0].Display = true; //wildcard
                        }
                    }
                    else
                    {
                        Engine.CertificateList[3].Display = true; //multidomain_int_trust
                        Engine.CertificateList[0].Display = true; //wildcard
                    }
                }
                else if (fwPage.All30_Systems())
                {
                    Engine.CertificateList[0].Display = true; //wildcard
                }
                // The chain ends only when every system is a 30. Otherwise the flags set above
                // remain and Check_OtherSystems adds to them.
                if (fwPage.All30_Systems())
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>   Check other systems. </summary>
        /// <param name="fwPage">   [in,out] If non-null, the fw page. </param>
        public bool Check_OtherSystems(FWVersionPage fwPage, NWDomainPage domainPage)
        {
            // 2600, 3200, 4000 and 5000 Systems
            if (fwPage.Any26_Systems() || fwPage.Any32_Systems() || fwPage.Any40_Systems() || fwPage.Any50_Systems())
            {
                // Present UI with options
                if (domainPage.AreDomainsSuffixTheSame())
                {
                    if (domainPage.AreFirstLevelDomainsDotComOrDotNet())
                    {
                        //Set multidomain certificate
                        Engine.CertificateList[1].Display = true;
                    }
                    else
                    {
                        Engine.CertificateList[4].Display = true;
                        Engine.CertificateList[3].Display = true;
                        Engine.CertificateList[0].Display = true;
                    }
                }
                else
                {
                    Engine.CertificateList[3].Display = true;
                    Engine.CertificateList[0].Display = true;
                }
            }

            // The result is always true and CheckSystemInventory does not read it.
            return true;
        }

        /// <summary>   Validates the recommendation. When one certificate type is available this function will
        ///             bypass certselectpage </summary>
        public bool Validate(CertSelectPage certSelectPage)
        {
            //count number of true.
            int count = 0;
            // This placeholder is used only when exactly one certificate is displayed, and by then
            // it has been replaced by that certificate.
            Certificate temp = new Certificate();

            foreach (Certificate cert in Engine.CertificateList)
            {
                if (cert.Display)
                {
                    count++;
                    temp = cert;
                }
            }

            // With one option the selection page is skipped, with none the CA and CSR pages are
            // skipped too, and with several all three are shown.
            if (count == 1)     //if only one certificate available bypass cert select 
            {
                certSelectPage.SelectedCertificate = temp;
                // The Steps entries are indexed by the WizardStepPage value.
                StepMonitor.Steps[(int)WizardStepPage.CertSelect].Skip = true;
                StepMonitor.Steps[(int)WizardStepPage.CA].Skip = false;
                StepMonitor.Steps[(int)WizardStepPage.CSR].Skip = false;
            }
            else if(count == 0) // if not one certificate available do not go to cert unlock and install cert pages.
            {
                StepMonitor.Steps[(int)WizardStepPage.CertSelect].Skip = true;
                StepMonitor.Steps[(int)WizardStepPage.CA].Skip = true;
                StepMonitor.Steps[(int)WizardStepPage.CSR].Skip = true;
            }
            else
            {
                StepMonitor.Steps[(int)WizardStepPage.CertSelect].Skip = false;
                StepMonitor.Steps[(int)WizardStepPage.CA].Skip = false;
                StepMonitor.Steps[(int)WizardStepPage.CSR].Skip = false;
            }

            // We can always move forward to get the certificates or return
            // to System Enrollment
            return true;
        }

        private void RecPage_Loaded(object sender, RoutedEventArgs e)
        {

        }

    }
}
