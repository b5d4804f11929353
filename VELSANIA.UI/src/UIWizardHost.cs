/*
 * Holds the pages of a plugin wizard by 1-based index (stored 0-based) and moves between them on
 * the activity given to Initialize. At either end of the current plugin's pages it calls the
 * PreviousPluginWizard or NextPluginWizard delegates. Initialize must come before Invoke or the
 * navigation calls, and Info and CurrentUIPlugin must be set before the navigation calls.
 */
using System;
using System.Collections.Generic;

using static Common.Plugins.PluginsHost;

using VELSANIA.UI.Main;
using VELSANIA.UI.Plugins;


namespace VELSANIA.UI
{
	public class UIWizardHost
	{
		public Action NextPluginWizard { get; set; }

		public Action PreviousPluginWizard { get; set; }

		public Action CompletePluginWizard { get; set; }

        public IUIWizard CurrentWizard { get; set; }

        public BaseUIPlugin CurrentUIPlugin { get; set; }


        private Dictionary<int, IUIWizard> WizardList { get; set; }

        public WizardInfo Info { get; set; }

        private BaseActivity mActivity;

        public UIWizardHost()
		{
			this.WizardList = new Dictionary<int, IUIWizard>();
		}		

		public void Initialize(BaseActivity activity)
		{
			mActivity = activity;
		}

		public void UnInitialize()
		{
            mActivity = null;
		}

		public void Invoke(int childIndex)
		{
			// The first page replaces the content so the wizard starts fresh. Later pages go on
			// the back stack so ShowPreviousWizard can pop back to them. Each wizard must also be
			// an ISlidingFragment, or the cast throws.
			if (IsIndexValid(childIndex))
			{
                if (childIndex == 1)
                {
					mActivity.SwitchContent((ISlidingFragment)WizardList[childIndex - 1], BaseSlidingActivity.EChangeFragmentType.REPLACE);
				}
				else
				{
                    mActivity.SwitchContent((ISlidingFragment)WizardList[childIndex - 1], BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
				}
				
			}
			else
			{
				throw new System.ArgumentOutOfRangeException("childIndex");
			}
		}

		/// <summary>
		/// The index is checked against the current count, not against the keys in the list.
		/// Putting index 5 into a host that holds 2 wizards stores key 4, yet IsIndexValid(5) stays
		/// false until the count reaches 5. Index 0 is stored under key -1.
		/// </summary>
		public void PutWizard(int childIndex, IUIWizard child)
		{						
			if (IsIndexValid(childIndex))
			{
				this.RemoveWizard(childIndex);
			}
			this.WizardList.Add(childIndex - 1, child);
            child.WizardHost = this;
		}

		public void RemoveWizard(int childIndex)
		{
			if (IsIndexValid(childIndex))
			{
				IUIWizard wizard = this.WizardList[childIndex - 1];
				// An entry stored as null is left in place, so it still counts toward WizardCount.
				if (wizard != null)
				{  
					wizard.WizardHost = null;
					this.WizardList.Remove(childIndex - 1);
				}
			}
		}

		public int WizardCount
		{
			get
			{
				return this.WizardList.Count;
			}
		}

		public int TotalWizardCount
		{
			get
			{
				return this.Info.TotalPagesCount;
			}
		}
	
		public void ShowPreviousWizard()
		{
            // The position is taken relative to the plugin's first page. With FirstWizardPage 3
            // and current page 4, the result 1 pops the back stack. On page 3 the result is 0, so
            // control goes to the previous plugin.
            if ((CurrentWizard.CurrentWizardIndex - Info.FirstWizardPage) > 0)
            {
                mActivity.PopBackStack();
            }
            else
            {
                if (this.PreviousPluginWizard != null)
                {
                    PreviousPluginWizard();
                }
            }
		}

		public void ShowNextWizard()
		{
            // With FirstWizardPage 3 and WizardPageCount 4, current page 5 gives 2 < 3, so page 6
            // is invoked. On page 6 the result is 3, which is not below 3, so NextPluginWizard
            // runs.
            if ((CurrentWizard.CurrentWizardIndex - Info.FirstWizardPage) < (CurrentUIPlugin.WizardPageCount - 1))
            {
                Invoke(CurrentWizard.CurrentWizardIndex + 1);
            }
            else
            {
                if (this.NextPluginWizard != null)
                {
                    this.NextPluginWizard();
                }
            }
		}

		private bool IsIndexValid(int index)
		{
			// Valid indices run from 1 to WizardCount inclusive.
			return (index > 0) && (index <= WizardList.Count);
		}

	}
}
