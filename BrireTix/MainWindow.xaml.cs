/*
 * Hosts a step-by-step wizard window that walks the user through a fixed sequence of pages, each
 * backed by a page object and a step registered with the shared StepMonitor. The constructor
 * fetches the engine from the layout root's data binding, builds every page once and registers the
 * steps in order. After that, Next, Back and Cancel move the monitor's current step, and
 * UpdateStep swaps in that step's page and runs its setup method. Pages report progress through
 * one shared callback, which queues button and navigation changes onto the window's dispatcher.
 * Some steps change the Next, Back, Install and Cancel buttons in ways that only a later callback
 * or button handler undoes.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Media;
using System.Windows.Input;
using BrireTix.Properties;
using RCFGEngine;
using System.IO.Pipes;
using System.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace BrireTix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Define the step sequence for the wizard 
        /// </summary>
        private StepMonitor m_stepMonitor = StepMonitor.Monitor;
        /// <summary>
        /// Each page object is built once in the constructor and the same instance is registered as
        /// a step's control, so whatever a page holds survives moving Back and Next between steps.
        /// </summary>
        private EulaPage m_eulaPage;
        private WelcomePage m_welcomePage;
        private WelcomeBackPage m_welcomeBackPage;
        private ReqPage m_reqPage;
        private NWDetectPage m_nwdetectPage;
        private FinishPage m_finishPage;
        private FinishPage2 m_finishPage2;
        private FWVersionPage m_fwversionPage;
        private NWDomainPage m_nwdomainPage;
        private CSRPage m_csrPage;
        private ProgressPage m_progressPage;
        private RecmdationPage m_recoPage;
        private CertSelectPage m_certSelectPage;
        private CAPage m_caPage;
        private CertInstallPage m_certInstallPage;
        private InfoPanel m_infoPanelControl;
        /// <summary>
        /// One delegate instance wraps MainWindowEventCallback and is handed to every page that
        /// reports back, and also to the progress timer and CSR generation, so all page events
        /// reach the same handler.
        /// </summary>
        private MainWindowCallback EventCallback;
        /// <summary>
        /// A page passes its own step id and an int option; what the option means depends on the
        /// page, for example an EulaState value, a NavigateButtonsStates value or an event code.
        /// </summary>
        public delegate void MainWindowCallback(WizardStepPage page, int option);
        /// <summary>
        /// Pages pass these values as the int option to disable Next (BackOnly, 0) or enable it
        /// (NextBack, 1).
        /// </summary>
        public enum NavigateButtonsStates
        {
            BackOnly = 0,
            NextBack = 1,
        }
        /// <summary>
        /// Chooses which of the paired steps get a true or false flag at registration; it is set
        /// after engine initialization, so it is never set if that fails.
        /// </summary>
        private bool m_usageMode;
        private RCFGEngineMain engine;

        public MainWindow(bool usageMode)
        {
            // InitializeComponent must run first so that _layoutRoot and its binding exist before
            // the engine is read from them.
            InitializeComponent();
            // The callback is created before the pages because several page constructors take it.
            EventCallback = new MainWindowCallback(MainWindowEventCallback);
            // Init Engine
            BindingExpression e = BindingOperations.GetBindingExpression(_layoutRoot, Grid.DataContextProperty);
            // This needs a binding on the layout root's DataContext whose source is an
            // RCFGEngineMain, because both the expression and the cast result are used without a
            // null check.
            engine = e.DataItem as RCFGEngineMain;
            // If the engine fails to initialize, the user sees a message and the window closes
            // before any page or step is set up, and the early return skips Show.
            if (!engine.InitEngine())
            {
                MsgBox m = new MsgBox(Window.GetWindow(this), MsgBoxIcon.Information, Properties.Resources.ErrorRCFGXML, Properties.Resources.OK, null);
                m.ShowDialog();
                Close();
                return;
            }

            m_usageMode = usageMode;
            this.version.Text = App.Current.VersionInfo();

            // All pages must exist before InitPages, because each step is registered with a page
            // instance.
            m_welcomePage = new WelcomePage();
            m_welcomeBackPage = new WelcomeBackPage();
            m_reqPage = new ReqPage(EventCallback);
            m_nwdetectPage = new NWDetectPage();
            m_finishPage = new FinishPage();
            m_finishPage2 = new FinishPage2();
            m_fwversionPage = new FWVersionPage();
            m_nwdomainPage = new NWDomainPage(EventCallback);
            m_csrPage = new CSRPage(engine);
            m_progressPage = new ProgressPage();
            m_recoPage = new RecmdationPage(engine);
            m_certSelectPage = new CertSelectPage(engine, EventCallback);
            m_infoPanelControl = new InfoPanel();
            m_caPage = new CAPage(engine);
            m_certInstallPage = new CertInstallPage(engine, EventCallback);
            m_eulaPage = new EulaPage(EventCallback);
            // Show is called here, at the end of the constructor, so the window appears only once
            // the first step has been set up.
            InitPages();
            Show();
       }

        /// <summary>
        /// Registers the steps on the static StepMonitor.Steps list in wizard order, then selects
        /// the initial step and shows it. Each step gets a setup method, an optional validator, its
        /// page and a flag. Welcome/WelcomeBack, Req/CertInstall and Finish/Finish2 receive
        /// opposite flags, so each value of m_usageMode marks one step of each pair; EULA always
        /// gets false and Progress always true.
        /// </summary>
        private void InitPages()
        {

            // Welcome and WelcomeBack share the name "WelcomePage" but differ in their setup
            // methods, pages and flags.
            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.Welcome,
                "WelcomePage",
                WelcomeSetup,
                null /* no validation method */,
                m_welcomePage,
                m_usageMode));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.WelcomeBack,
                "WelcomePage",
                WelcomeBackSetup,
                null /* no validation method */,
                m_welcomeBackPage,
                !m_usageMode));

            // The EULA step is registered with a fixed false flag, whatever the usage mode.
            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.EULA,
                "EULApage",
                EulaSetup,
                null /* no validation method */,
                m_eulaPage,
                false));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.Req,
                "ReqPage",
                ReqSetup,
                ReqValidate,
                m_reqPage,
                m_usageMode));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.NWDetect,
                "NWDetectPage",
                NWDetectSetup,
                null /* no validation method */,
                m_nwdetectPage,
                m_usageMode));

            // The Progress step is the only one registered with a fixed true flag.
            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.Progress,
                "ProgressPage",
                ProgressSetup,
                null /* no validation method */,
                m_progressPage,
                true));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.FW,
                "FWPage",
                FWSetup,
                FWValidate,
                m_fwversionPage,
                m_usageMode));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.Domain,
                "NWDomainPage",
                NWDomainSetup,
                null /* no validation method */,
                m_nwdomainPage,
                m_usageMode));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.Reco,
                "RecoPage",
                RecoSetup,
                RecoValidate,
                m_recoPage,
                m_usageMode));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.CertSelect,
                "CertSelectPage",
                CertSelectSetup,
                null /* no validation method */,
                m_certSelectPage,
                m_usageMode));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.CA,
                "CAPage",
                CASetup,
                CAValidate,
                m_caPage,
                m_usageMode));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.CSR,
                "CSRPage",
                CSRSetup,
                null /* no validation method */,
                m_csrPage,
                m_usageMode));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.CertInstall,
                "CertInstallPage",
                CertInstallSetup,
                null /* no validation method */,
                m_certInstallPage,
                !m_usageMode));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.Finish,
                "FinishPage",
                FinishSetup,
                null,
                m_finishPage,
                m_usageMode));

            StepMonitor.Steps.Add(new WizardStep(WizardStepPage.Finish2,
                "FinishPage2",
                Finish2Setup,
                null,
                m_finishPage2,
                !m_usageMode));

            // The monitor, not this window, decides which registered step comes first; UpdateStep
            // then shows it.
            StepMonitor.Monitor.SetInitialStep();
            UpdateStep();
        }

        /// <summary>
        /// A step moves forward only when its validator passes; steps without a validator always
        /// pass.
        /// </summary>
        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidationCheck())
            {
                return;
            }
            m_stepMonitor.NextStep();
            UpdateStep();
        }

        /// <summary>
        /// Next is re-enabled here because Progress and CertSelect setup disable it, and some
        /// callbacks leave it disabled; going back would otherwise keep it disabled on the earlier
        /// page.
        /// </summary>
        private void buttonBack_Click(object sender, RoutedEventArgs e)
        {
            buttonNext.IsEnabled = true;
            m_stepMonitor.PreviousStep();
            UpdateStep();
        }

        /// <summary>
        /// Cancel is shown only by ProgressSetup. It undoes the button changes that setup made and
        /// steps back one step instead of waiting for the progress callback.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            buttonNext.IsEnabled = true;
            buttonBack.IsEnabled = true;
            buttonCancel.Visibility = Visibility.Hidden;
            m_stepMonitor.PreviousStep();
            UpdateStep();
        }

        /// <summary>
        /// Passes the shared callback so the CSR page can report completion, which makes the window
        /// advance to the next step.
        /// </summary>
        private void buttonGenerate_Click(object sender, RoutedEventArgs e)
        {
            m_csrPage.genButton_Click(sender, e, EventCallback);
        }

        private void buttonInstall_Click(object sender, RoutedEventArgs e)
        {
            m_certInstallPage.CertInstall_Click(sender, e);
        }

        /// <summary>
        /// Cleans up the finish page before closing; CloseWindow does the same thing.
        /// </summary>
        private void buttonFinish_Click(object sender, RoutedEventArgs e)
        {
            m_finishPage.Cleanup();
            Close();
        }

        /// <summary>
        /// Sets up the window for the welcome step. InfoPanelView.Content is assigned only here and
        /// in WelcomeBackSetup; later setups only toggle the sections inside the same InfoPanel
        /// instance. Each setup method here ends by returning true.
        /// </summary>
        private bool WelcomeSetup()
        {
            viewPagePanel.Fill = m_welcomePage.bkgnd;
            infoPanelBkgnd.Fill = m_infoPanelControl.infoPanelBkgnd;
            // No progress bar is shown on the welcome and EULA steps; the panel is made
            // transparent.
            ProgressPanel.Fill = Brushes.Transparent;
            m_infoPanelControl.WelcomeInfo.Visibility = Visibility.Visible;
            InfoPanelView.Content = m_infoPanelControl;
            buttonBack.Visibility = Visibility.Hidden;
            buttonNext.Visibility = Visibility.Visible;
            buttonCancel.Visibility = Visibility.Hidden;

            return true;
        }

        private bool WelcomeBackSetup()
        {
            viewPagePanel.Fill = m_welcomeBackPage.bkgnd;
            infoPanelBkgnd.Fill = m_infoPanelControl.infoPanelBkgnd;
            ProgressPanel.Fill = Brushes.Transparent;
            m_infoPanelControl.WelcomeInfo.Visibility = Visibility.Visible;
            InfoPanelView.Content = m_infoPanelControl;
            buttonBack.Visibility = Visibility.Hidden;
            buttonNext.Visibility = Visibility.Visible;
            buttonCancel.Visibility = Visibility.Hidden;

            return true;
        }

        /// <summary>
        /// Install is hidden here because Finish2 or CertInstall may have shown it when the user
        /// reaches the EULA again.
        /// </summary>
        private bool EulaSetup()
        {
            viewPagePanel.Fill = m_eulaPage.bkgnd;
            m_infoPanelControl.eulaInfo.Visibility = Visibility.Visible;
            ProgressPanel.Fill = Brushes.Transparent;
            buttonNext.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Visible;
            buttonInstall.Visibility = Visibility.Hidden;
            return true;
        }

        private bool ReqSetup()
        {
            viewPagePanel.Fill = m_reqPage.bkgnd;
            // progressStep is indexed by stage: 0 for requirements, 1 for detection, firmware and
            // domain, 2 for progress, recommendation and certificate selection, 3 for CA and CSR,
            // 4 and 6 for the two finish pages, and 5 for install.
            ProgressPanel.Fill = m_progressPage.progressStep[0];
            m_infoPanelControl.WelcomeInfo.Visibility = Visibility.Visible;
            buttonNext.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Visible;
            return true;
        }

        private bool NWDetectSetup()
        {
            viewPagePanel.Fill = m_nwdetectPage.bkgnd;
            ProgressPanel.Fill = m_progressPage.progressStep[1];
            m_infoPanelControl.NWDetectInfo.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Visible;
            buttonNext.Visibility = Visibility.Visible;

            return true;
        }

        /// <summary>
        /// Shows no page of its own; it disables Back and Next, shows Cancel and starts the page's
        /// timer. When the timer reports through the callback with WizardStepPage.Progress, the
        /// buttons are enabled again and Cancel is hidden.
        /// </summary>
        private bool ProgressSetup()
        {
            // viewPagePanel is not changed here, so the previous step's background stays in place
            // during this step.
            ProgressPanel.Fill = m_progressPage.progressStep[2];
            buttonBack.Visibility = Visibility.Visible;
            buttonNext.Visibility = Visibility.Visible;
            buttonBack.IsEnabled = false;
            buttonNext.IsEnabled = false;
            buttonCancel.Visibility = Visibility.Visible;
            m_progressPage.setTimer(EventCallback);
           return true;
        }

        private bool FWSetup()
        {
            viewPagePanel.Fill = m_fwversionPage.bkgnd;
            ProgressPanel.Fill = m_progressPage.progressStep[1];
            m_infoPanelControl.FWInfo.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Visible;
            buttonNext.Visibility = Visibility.Visible;

            return true;
        }

        private bool NWDomainSetup()
        {
            viewPagePanel.Fill = m_nwdomainPage.bkgnd;
            ProgressPanel.Fill = m_progressPage.progressStep[1];
            m_infoPanelControl.DomainInfo.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Visible;
            buttonNext.Visibility = Visibility.Visible;

            return true;
        }

        private bool RecoSetup()
        {
            viewPagePanel.Fill = m_recoPage.bkgnd;
            ProgressPanel.Fill = m_progressPage.progressStep[2];
            m_infoPanelControl.RecmdationInfo.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Visible;
            buttonNext.Visibility = Visibility.Visible;
            buttonGenerate.Visibility = Visibility.Hidden;
            // The recommendation is computed each time this step is entered, from the state
            // currently held by the firmware and domain pages.
            m_recoPage.CheckSystemInventory(m_fwversionPage, m_nwdomainPage);
            return true;
        }

        private bool CertSelectSetup()
        {
            viewPagePanel.Fill = m_certSelectPage.bkgnd;
            ProgressPanel.Fill = m_progressPage.progressStep[2];
            m_infoPanelControl.CertSelectInfo.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Visible;
            buttonNext.Visibility = Visibility.Visible;
            buttonGenerate.Visibility = Visibility.Hidden;
            // Next starts disabled and is enabled only when the certificate-selection page reports
            // NextBack through the callback.
            buttonNext.IsEnabled = false;
            return true;
        }

        private bool CASetup()
        {
            viewPagePanel.Fill = m_caPage.bkgnd;
            infoPanelBkgnd.Fill = m_infoPanelControl.infoPanelBkgnd;
            ProgressPanel.Fill = m_progressPage.progressStep[3];
            m_infoPanelControl.CAInfo.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Visible;
            buttonNext.Visibility = Visibility.Visible;
            buttonGenerate.Visibility = Visibility.Hidden;
            return true;
        }

        /// <summary>
        /// Next is hidden and Generate shown; the wizard leaves this step only when CSR generation
        /// calls back with WizardStepPage.CSR.
        /// </summary>
        private bool CSRSetup()
        {
            viewPagePanel.Fill = m_csrPage.bkgnd;
            ProgressPanel.Fill = m_progressPage.progressStep[3];
            m_infoPanelControl.CSRInfo.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Visible;
            buttonNext.Visibility = Visibility.Hidden;
            buttonGenerate.Visibility = Visibility.Visible;
            // The CSR page reads its settings from the domain and certificate-selection pages each
            // time this step is entered, so changes made after going Back are picked up.
            m_csrPage.InitPageSettings(m_nwdomainPage, m_certSelectPage);
            return true;
        }

        /// <summary>
        /// Next is hidden; the step advances only when the install page sends EndWizardMessage
        /// through the callback.
        /// </summary>
        private bool CertInstallSetup()
        {
            viewPagePanel.Fill = m_certInstallPage.bkgnd;
            ProgressPanel.Fill = m_progressPage.progressStep[5];
            m_infoPanelControl.CertInstallInfo.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Visible;
            buttonNext.Visibility = Visibility.Hidden;
            buttonInstall.Visibility = Visibility.Visible;
            m_certInstallPage.InitPageSettings();
            return true;
        }

        /// <summary>
        /// Back and Next are hidden, so the finish steps end the wizard and can only be left
        /// through Finish.
        /// </summary>
        private bool FinishSetup()
        {
            viewPagePanel.Fill = m_finishPage.bkgnd;
            ProgressPanel.Fill = m_progressPage.progressStep[4];
            m_infoPanelControl.FinishInfo.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Hidden;
            buttonNext.Visibility = Visibility.Hidden;
            buttonGenerate.Visibility = Visibility.Hidden;
            buttonFinish.Visibility = Visibility.Visible;
            return true;
        }

        private bool Finish2Setup()
        {
            viewPagePanel.Fill = m_finishPage2.bkgnd;
            ProgressPanel.Fill = m_progressPage.progressStep[6];
            m_infoPanelControl.FinishInfo2.Visibility = Visibility.Visible;
            buttonBack.Visibility = Visibility.Hidden;
            buttonNext.Visibility = Visibility.Hidden;
            buttonGenerate.Visibility = Visibility.Hidden;
            buttonFinish.Visibility = Visibility.Visible;
            buttonInstall.Visibility = Visibility.Hidden;
            return true;
        }

        /// <summary>
        /// Returns true when the current step has no validator, otherwise returns the validator's
        /// result.
        /// </summary>
        private bool ValidationCheck()
        {
            WizardStep currentstep = m_stepMonitor.CurrentWizardStep;
            if (currentstep.ValidateMethod != null)
            {
                if (!currentstep.ValidateMethod())
                {
                    return false;
                }
            }
            return true;
        }

        private bool ReqValidate()
        {
            return m_reqPage.Validate();
        }

        /// <summary>
        /// The CA and firmware validators call their pages' next-button handlers, so whatever those
        /// handlers do runs every time the user presses Next on those steps.
        /// </summary>
        private bool CAValidate()
        {
            return m_caPage.nextButton_Click();
        }

        private bool FWValidate()
        {
            return m_fwversionPage.nextButton_Click();
        }

        /// <summary>
        /// The recommendation result is checked against the certificate-selection page, the step
        /// that follows it.
        /// </summary>
        private bool RecoValidate()
        {
            return m_recoPage.Validate(m_certSelectPage);
        }

        #region Event Handlers
        /// <summary>
        /// Shows a wait cursor while an external PDF viewer is started. The path is quoted so that
        /// spaces in the base path stay in one argument. Any exception from starting the process
        /// brings up the not-found message, and the arrow cursor is restored in both cases; the
        /// event is marked handled only on success.
        /// </summary>
        private void whitePaper_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;
            try
            {
                Process.Start("AcroRD32.exe", "\"" + App.BasePath + "\\Resources\\RemoteConfigurationCertificateSelection.pdf\"");
                e.Handled = true;
            }
            catch
            {
                MsgBox m = new MsgBox(Window.GetWindow(this), MsgBoxIcon.Information, Properties.Resources.AdobeReaderNotFound, Properties.Resources.OK, null);
                m.ShowDialog();
            }
            Cursor = Cursors.Arrow;
        }

        private void userGuide_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;
            try
            {
                Process.Start("AcroRD32.exe", "\"" + App.BasePath + "\\Resources\\RCFGfaq.pdf\"");
                e.Handled = true;
            }
            catch
            {
                MsgBox m = new MsgBox(Window.GetWindow(this), MsgBoxIcon.Information, Properties.Resources.AdobeReaderNotFound, Properties.Resources.OK, null);
                m.ShowDialog();
            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Creates a window that is never shown, points it at a mailto URI and closes it at once.
        /// </summary>
        private void support_Click(object sender, RoutedEventArgs e)
        {
            NavigationWindow win = new NavigationWindow();
            Uri u = new Uri("mailto:support@vendor.example");
            win.Visibility = Visibility.Hidden;
            win.Source = u;
            win.Close();
        }

        /// <summary>
        /// Queues the handling of page events onto the window's Dispatcher with BeginInvoke, so the
        /// call returns before any button changes take effect and the changes run on the window's
        /// thread. page and option are captured by the lambda; the string passed to BeginInvoke is
        /// not read by it.
        /// </summary>
        public void MainWindowEventCallback(WizardStepPage page, int option)
        {
            Action<string> act = (string s) => 
            {
                switch (page)
                {
                    case WizardStepPage.EULA:
                        // Options not equal to Disable, Enable or End leave the EULA buttons as
                        // they are.
                        if (option == (int)EulaState.Disable)
                        {
                            //declined eula
                            buttonNext.IsEnabled = false;
                        }
                        else if (option == (int)EulaState.Enable)
                        {
                            //agreed eula
                            buttonNext.IsEnabled = true;
                        }
                        else if (option == (int)EulaState.End)
                        {
                            Close();
                        }
                        break;
                    // Any report from the requirements page, whatever the option, closes the
                    // window.
                    case WizardStepPage.Req:
                        Close();
                        break;
                    // Ends the progress step's locked state that ProgressSetup set up. The step
                    // itself does not move; the user presses Next.
                    case WizardStepPage.Progress:
                        buttonNext.IsEnabled = true;
                        buttonBack.IsEnabled = true;
                        buttonCancel.Visibility = Visibility.Hidden;
                        buttonBack.Visibility = Visibility.Visible ;
                        break;
                    // CSR generation finished: the buttons are restored and the wizard advances at
                    // once, without validation, because the CSR step has no validator and hides
                    // Next.
                    case WizardStepPage.CSR:
                        buttonNext.IsEnabled = true;
                        buttonBack.IsEnabled = true;
                        buttonCancel.Visibility = Visibility.Hidden;
                        m_stepMonitor.NextStep();
                        UpdateStep();
                        break;
                    case WizardStepPage.Domain:
                        // Only 0 (BackOnly) disables Next; any other value, not just NextBack,
                        // enables it.
                        if (option == (int)NavigateButtonsStates.BackOnly)
                        {
                            buttonNext.IsEnabled = false;
                        }
                        else
                        {
                            buttonNext.IsEnabled = true;
                        }
                        break;
                    case WizardStepPage.CertSelect:
                        if (option == (int)NavigateButtonsStates.BackOnly)
                        {
                            buttonNext.IsEnabled = false;
                        }
                        else
                        {
                            buttonNext.IsEnabled = true;
                        }
                        break;
                     // Install is disabled while an install loop runs and enabled again when it
                     // ends. The end-of-wizard code advances to the next step just as CSR
                     // completion does.
                     case WizardStepPage.CertInstall:
                        if (option == (int)EventCodes.CallbackWindowEventCodes.CILoopCode)
                        {
                            //install started
                            buttonInstall.IsEnabled = false;
                        }
                        else if (option == (int)EventCodes.CallbackWindowEventCodes.EndCILoopCode)
                        {
                            //install ended
                            buttonInstall.IsEnabled = true;
                        }
                        else if (option == (int)EventCodes.CallbackWindowEventCodes.EndWizardMessage)
                        {
                            buttonNext.IsEnabled = true;
                            buttonBack.IsEnabled = true;
                            buttonCancel.Visibility = Visibility.Hidden;
                            m_stepMonitor.NextStep();
                            UpdateStep();
                        }
                        break;
                }
            };
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, act, "invoking delegate");
        }

        void CloseWindow(object sender, RoutedEventArgs e)
        {
            m_finishPage.Cleanup();
            Close();
        }
        #endregion Event Handlers

       
        /// <summary>
        /// Puts the current step's page into the view, hides every info section, then runs the
        /// step's setup method, which shows its own section. The order matters: hiding after setup
        /// would hide the section the step just showed. Returns the setup method's result, which
        /// the callers here ignore.
        /// </summary>
        public bool UpdateStep()
        {
            WizardStep currentstep = m_stepMonitor.CurrentWizardStep;
            viewPageControl.Content = currentstep.UControl;
            viewPageControl.Focusable = false;
            // hide all info panels
            HideInfoPanels(); 
            return currentstep.SetupMethod();
        }

        /// <summary>
        /// Lists every info section a setup method can show. A section added to InfoPanel must also
        /// be added here, or it would stay visible on later steps.
        /// </summary>
        public void HideInfoPanels()
        {
            m_infoPanelControl.WelcomeInfo.Visibility = Visibility.Hidden;
            m_infoPanelControl.eulaInfo.Visibility = Visibility.Hidden;
            m_infoPanelControl.NWDetectInfo.Visibility = Visibility.Hidden;
            m_infoPanelControl.FWInfo.Visibility = Visibility.Hidden;
            m_infoPanelControl.DomainInfo.Visibility = Visibility.Hidden;
            m_infoPanelControl.RecmdationInfo.Visibility = Visibility.Hidden;
            m_infoPanelControl.CertSelectInfo.Visibility = Visibility.Hidden;
            m_infoPanelControl.CAInfo.Visibility = Visibility.Hidden;
            m_infoPanelControl.CSRInfo.Visibility = Visibility.Hidden;
            m_infoPanelControl.FinishInfo.Visibility = Visibility.Hidden;
            m_infoPanelControl.FinishInfo2.Visibility = Visibility.Hidden;
            m_infoPanelControl.CertInstallInfo.Visibility = Visibility.Hidden;
        }
    }
}
