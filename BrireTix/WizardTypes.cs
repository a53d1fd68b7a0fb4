/*
 * Shared enums and delegates for the wizard pages and the main window. Pages identify themselves
 * with a WizardStepPage value and report a page-specific state, such as an EulaState, cast to
 * Int32 through the main window callback.
 */
using System;

namespace BrireTix
{
    public enum CertInstallReturnState
    {
        InstallSucess = 0,
        ChainError = 1,
        InstallError = 2,
        VerifyError = 3,
        UnknownError = 4,
    }

    /// <summary>
    /// EulaPage sends Disable or Enable to follow its acceptance checkbox, and End when the
    /// agreement file cannot be loaded.
    /// </summary>
    public enum EulaState
    {
        Disable = 0,
        Enable = 1,
        End = 2,
    }

    public enum Icons
    {
        none = 0,
        warning = 1,
        question = 2,
        info = 3,
    }

    public static class MsgBoxIcon
    {
        /// <summary>
        /// Equals Icons.info, which is 3.
        /// </summary>
        public const int Information = (int)Icons.info;
    }

    public static class EventCodes
    {
        public enum CallbackWindowEventCodes
        {
            CILoopCode = 0,
            EndCILoopCode = 1,
            EndWizardMessage = 2,
            EndCLLoopCode = 3,
        }
    }

    public delegate void InstallCallback(CertInstallReturnState ReturnState);

    public delegate void NoArgDelegate();

    public enum WizardStepPage
    {
        Welcome = 0,
        WelcomeBack = 1,
        EULA = 2,
        Req = 3,
        NWDetect = 4,
        Progress = 5,
        FW = 6,
        Domain = 7,
        Reco = 8,
        CertSelect = 9,
        CA = 10,
        CSR = 11,
        CertInstall = 12,
        Finish = 13,
        Finish2 = 14,
    }

    public delegate bool WizardStepSetupMethod();

    public delegate bool WizardStepValidateMethod();
}
