using System;
using System.Windows.Controls;

namespace BrireTix
{
    /// <summary>
    /// This is an encapsulation of a wizard step object that contains step duties, 
    /// view pages, state information, and validation
    /// </summary>
    public class WizardStep
    {
        public UserControl UControl;

        public WizardStepPage Step;

        public String ViewPage;

        public WizardStepSetupMethod SetupMethod;

        public WizardStepValidateMethod ValidateMethod;

        public bool SkipPage;

        /// <summary>
        /// Stores the given references as they are, with no null checks.
        /// </summary>
        public WizardStep(WizardStepPage step, String vPage, WizardStepSetupMethod setupMethod, WizardStepValidateMethod validateMethod, UserControl uControl, bool skip)
        {
            this.Step = step;
            this.ViewPage = vPage;
            this.SetupMethod = setupMethod;
            this.ValidateMethod = validateMethod;
            this.UControl = uControl;
            this.SkipPage = skip;
        }

        /// <summary>
        /// Same state as the public SkipPage field. Setting either one changes both.
        /// </summary>
        public Boolean Skip
        {
            get { return SkipPage; }
            set { SkipPage = value; }
        }
    }
}
