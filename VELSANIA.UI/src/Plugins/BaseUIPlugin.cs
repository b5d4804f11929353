/*
 * Base class for UI plugins that supplies neutral defaults for the plugin contract: empty display
 * strings, visible, no wizard, no core plugin. OnCreated subscribes OnWizardCompleted to the
 * host's WizardCompleted event and OnDestroyed removes it, so each plugin must be destroyed on the
 * same host it was created on. OnWizardStarts connects the shared UIWizardHost to the navigation
 * callbacks. When the wizard is entered from before its first page, it builds the pages through
 * CreateWizardFragment. Supported state and locale updates go to CorePlugin when a subclass
 * provides one.
 */
using System;
using Android.Graphics.Drawables;
using Common.Plugins;
using VELSANIA.UI.Main;
using Object = Java.Lang.Object;
using Common.Util;
using Android.OS;
using Common.Helper;
using VELSANIA.Core;

namespace VELSANIA.UI.Plugins
{
	public abstract class BaseUIPlugin : IUIPlugin
	{
		/// <summary>
		/// Converts the refresh interval from milliseconds to whole minutes, truncating the
		/// fraction: 90000 ms gives 1.5 minutes, which becomes 1, and anything under 60000 ms gives
		/// 0.
		/// </summary>
		protected void UpdateCacheDuration(CacheManager cacheManager)
		{
			cacheManager.CacheDuration = (int)(TimeSpan.FromMilliseconds(CoreManager.Instance.AppSettings.RefreshRateInterval)).TotalMinutes;
		}

		public virtual void Invoke(PluginsHost host, object param)
		{
		}

		public virtual PluginSupportedState SupportedState { get; set; }

		protected void SwitchContent(ISlidingFragment fragment, object param)
		{
			// The param must be a PluginInvokeParam, or the cast throws; with no Activity the
			// switch is skipped without any error.
			PluginInvokeParam invokeParam = (PluginInvokeParam) param;

			if (invokeParam.Activity != null)
			{
				invokeParam.Activity.SwitchContent(fragment, invokeParam.Type);
			}
		}

		public virtual string DisplayCategory
		{
			get { return string.Empty; }
		}

		public virtual string DisplayName
		{
			get { return string.Empty; }
		}

		public virtual string DisplayIconPath
		{
			get { return string.Empty; }
		}

		public virtual string DisplayCategoryIconPath
		{
			get { return string.Empty; }
		}

		public virtual string DisabledDisplayIconPath
		{
			get { return string.Empty; }
		}

		public virtual bool IsVisible
		{
			get { return true; }
		}

		public virtual bool HasWizard
		{
			get { return false; }
		}

		public virtual int WizardPageCount
		{
			get { return 0; }
		}

		public virtual IPlugin CorePlugin
		{
			get { return null; }
		}

		public virtual void OnWizardStarts(PluginsHost host, PluginsHost.WizardInfo info, Action startPrevious, Action startNext, Action exit, object param)
		{
			// This content might be useful for all plugins with a wizard so doing
			// it here instead of the child classes above

			UIWizardHost wizardHost = (UIWizardHost) param;
			wizardHost.CurrentUIPlugin = this;
			wizardHost.Info = info;
			wizardHost.NextPluginWizard = startNext;
			wizardHost.PreviousPluginWizard = startPrevious;
			wizardHost.CompletePluginWizard = exit;

			// A FromPage before this plugin's first page means it is being entered going forward,
			// so its pages are built fresh; any other FromPage means the user came back from a
			// later page.
			if (info.FromPage < info.FirstWizardPage)
			{
				BaseFragment bf = null;
				// Global page i maps to local index i minus FirstWizardPage: with FirstWizardPage
				// 3 and WizardPageCount 2, pages 3 and 4 come from CreateWizardFragment(0) and
				// (1), and a null result leaves that page unregistered.
				for (int i = info.FirstWizardPage; i < info.FirstWizardPage + WizardPageCount; i++)
				{
					bf = CreateWizardFragment(i - info.FirstWizardPage);
					if (bf != null)
					{
						// i is the one for general plugins
						bf.CurrentWizardIndex = i;
						bf.ViewWrapper = new WizardFragmentViewWrapper(bf);
						wizardHost.PutWizard(i, bf);
					}
				}
				wizardHost.Invoke(info.FirstWizardPage);
			}
			else
			{
				wizardHost.ShowPreviousWizard();
			}
		}

		protected virtual void OnWizardCompleted()
		{
			// Implement in derived class if needed
		}

		/// <summary>
		/// The default returns null, so a subclass that sets WizardPageCount above zero must
		/// override this or no pages get registered.
		/// </summary>
		protected virtual BaseFragment CreateWizardFragment(int i)
		{
			return null;
		}

		public virtual string Name { get; set; }

		public virtual string Category { get; set; }

		public virtual void OnCreated(PluginsHost host, object userParam, bool toInitialize)
		{
			host.WizardCompleted += OnWizardCompleted;
		}

		public virtual void OnDestroyed(PluginsHost host)
		{
			host.WizardCompleted -= OnWizardCompleted;
		}

		public virtual void OnReset(PluginsHost host)
		{
		}

		public virtual void OnClearData(PluginsHost host, PluginClearReason reason)
		{
		}

		public virtual void OnPreparePreload(PluginsHost host)
		{
		}
		public virtual void HandleNotificationIntent(Bundle bundle)
		{

		}

		public virtual global::Common.Plugins.PluginSupportedState GetPluginSupportedState()
		{
			if (CorePlugin != null)
			{
				// With no CorePlugin the plugin reports itself as fully supported.
				return CorePlugin.GetPluginSupportedState();
			}
			return global::Common.Plugins.PluginSupportedState.FullySupported;
		}

		public virtual void UpdateLocale(string localeString)
		{
			if (CorePlugin != null)
			{
				CorePlugin.UpdateLocale(localeString);
			}
		}

		public virtual string GetNotificationTitle(int titleEnum, string param)
		{
			return string.Empty;
		}

		public virtual string GetNotificationDescription(int descriptionEnum, string param)
		{
			return string.Empty;
		}

		public virtual void Preload(PluginsHost host)
		{
		}
	}
}
