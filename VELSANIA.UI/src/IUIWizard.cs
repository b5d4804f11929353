/*
 * Wizard step contract: next and previous availability with change events, click handlers, current
 * index and host.
 */
using System;

namespace VELSANIA.UI
{
    public interface IUIWizard
    {
        event Action CanNextChanged;
        event Action CanPreviousChanged;

        bool CanNext { get; }
        bool CanPrevious { get; }

        int CurrentWizardIndex { get; set; }

        UIWizardHost WizardHost { get; set; }

        void PreviousClicked();

        void NextClicked();
    }
}
