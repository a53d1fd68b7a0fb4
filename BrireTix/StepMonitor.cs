using System;
using System.Collections.Generic;
using System.Linq;
using RCFGEngine;
using System.Reflection;

namespace BrireTix
{
    /// <summary>   step monitor! used for automatic setting for page base on prev page. </summary>
    class StepMonitor
    {
        /// <summary>   Default constructor. keeps track of current step. </summary>
        private StepMonitor()
        {
            //prior to constructing our steps, use reflection to compute the total steps from WizardStepPage enum
            //Determine how many wizard steps there are by investigating the stepWizardPage
            //member count in reflection.
            foreach(MemberInfo member in typeof(WizardStepPage).GetMembers())
            {
                // Only the enum's named values are counted, not other members, so with
                // WizardStepPage as defined this gives 15.
                if(member.GetType().Name.Contains("MdFieldInfo"))
                {
                    //Increment our counter
                    m_totalWizardSteps++;
                }
            }
            // The steps are registered in m_steps later, so here SetStep only sets the index.
            SetStep(0);
        }



        /// <summary>   Gets or sets the current step index. </summary>
        /// <value> The current step index. </value>
        public WizardStepPage CurrentStepIndex
        {
            get { return m_currentStepIndex; }
            set { m_currentStepIndex = value; }
        }


        /// <summary>   Gets the current wizard step. </summary>
        /// <value> The current wizard step. </value>
        public WizardStep CurrentWizardStep
        {
            get { 
                   // Returns the first entry that matches the current index and is not skipped. If
                   // the current step is skipped or has no entry, this throws.
                   foreach (WizardStep wizStep in m_steps)
                   {
                       if (wizStep.Step.Equals(this.m_currentStepIndex))
                       {
                           if (wizStep.Skip == false)
                           {
                               return wizStep;
                           }
                       }
                   }
                   throw new ApplicationException("Impossible");
            }
        }

        /// <summary>   Gets the Steps List. </summary>
        /// <value> The Steps List. </value>
        public static List<WizardStep> Steps
        {
            // This hands out the shared static list itself, so changes made through it affect
            // every lookup here.
            get { return m_steps; }
        }


        /// <summary>   Gets the step monitor. </summary>
        public static StepMonitor Monitor
        {
           get { return m_stepMonitor; }
        }

        /// <summary>   Sets the step index. </summary>
        /// <param name="stepIndex">    Index of the step. </param>
        public void SetStep(int stepIndex)
        {
           // Only indexes above m_totalWizardSteps fall back to Welcome; any other value is cast
           // as it is.
           this.CurrentStepIndex = ((WizardStepPage)(stepIndex));

            //Set back to Welcome if the stepIndex is out of bounds
            if (stepIndex > m_totalWizardSteps)
            {
                this.CurrentStepIndex = WizardStepPage.Welcome;
            }
        }

        public void SetInitialStep()
        {
            CurrentStepIndex = WizardStepPage.Welcome;

            // m_steps is indexed by the enum value, so it must hold one step per WizardStepPage
            // value, in enum order.
            if (m_steps[(int)CurrentStepIndex].Skip == true)
            {
                NextStep();
            }
        }

        /// <summary>   Advances the step to the next wizard page. </summary>
        public void NextStep()
        {
            WizardStepPage startStepIndex = this.m_currentStepIndex;
            do
            {
                // Stops before index m_totalWizardSteps. Example: at Finish (13) with Finish2 (14)
                // skipped, it moves to 14, finds it skipped, 15 is not below 15, so it returns to
                // 13.
                if ((int)this.m_currentStepIndex + 1 < m_totalWizardSteps)
                {
                    this.CurrentStepIndex = ((WizardStepPage)((int)CurrentStepIndex + 1));
                }
                else
                {
                    // no later step is shown: stay on the current one
                    this.CurrentStepIndex = startStepIndex;
                    break;
                }
            } while (m_steps[(int)CurrentStepIndex].Skip == true);
        }


        /// <summary>   Advances the step to the previous wizard page. </summary>
        public void PreviousStep()
        {
            WizardStepPage startStepIndex = this.m_currentStepIndex;
            do
            {
                // At Welcome nothing moves. If every earlier step is skipped, the loop goes back
                // to the start step.
                if ((int)this.m_currentStepIndex > 0)
                {
                    this.CurrentStepIndex = ((WizardStepPage)((int)CurrentStepIndex - 1));
                }
                else
                {
                    // no earlier step is shown: stay on the current one
                    this.CurrentStepIndex = startStepIndex;
                    break;
                }
            } while (m_steps[(int)CurrentStepIndex].Skip == true);
        }

        /// <summary>   Skips the requested step so if the user clicks next or back the
        ///             skipped step is bypassed.</summary>
        /// <param name="index">   The index of the step.</param>
        /// <param name="state">   The skip state.</param>
        public void SetStepSkipState(int index, bool state)
        {
            // index is the position in m_steps, which equals the WizardStepPage value. The change
            // takes effect on the next NextStep, PreviousStep or CurrentWizardStep.
            m_steps[index].Skip = state;
        }


        static List<WizardStep> m_steps = new List<WizardStep>();

        WizardStepPage m_currentStepIndex;

        int m_totalWizardSteps = 0;

        /// <summary>
        /// This is declared after m_steps because static initializers run in text order, so m_steps
        /// already exists when this constructor runs.
        /// </summary>
        static StepMonitor m_stepMonitor = new StepMonitor();


    }
}
