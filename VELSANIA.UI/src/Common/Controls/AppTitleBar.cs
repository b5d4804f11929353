/*
 * Wraps the title bar layout in a LinearLayout and re-raises clicks and text changes of its child
 * views as events of its own. The constructor finds every child view once and hooks its handlers,
 * and the Mode setter decides whether the title or the search box is shown. The other members set
 * the text, color, icon and visibility of single parts, and AddActionItem adds buttons to the
 * action group at run time.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls
{
    /// <summary>
    /// Carries the search box's full text after a change, not just the part that changed.
    /// </summary>
    public class AppBarTextChangedEventArgs : EventArgs
    {
        public AppBarTextChangedEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    /// <summary>
    /// The title bar of the screens: the left menu or back indicator, icon and title, action
    /// items, the right menu indicator; in search mode a search box replaces the title.
    /// </summary>
    public class AppTitleBar : LinearLayout
    {
        public enum TitleBarMode
        {
            Normal,
            Search
        }

        /// <summary>
        /// Found once in the constructor. If an id is missing from the layout, FindViewById returns
        /// null and the Click hookups below throw.
        /// </summary>
        private readonly ImageView mLeftIndicator;
        private readonly ImageView mBackIndicator;
        private readonly ImageView mIcon;
        private readonly TextView mTitle;
        private readonly ImageView mRightIndicator;
        private readonly ViewGroup mActions;
        private readonly ViewGroup mSearch;
        /// <summary>
        /// Starts as Normal, so the constructor's Mode assignment raises no change event.
        /// </summary>
        private TitleBarMode mMode = TitleBarMode.Normal;

        public event EventHandler OnHomeButtonClicked;

        public event EventHandler OnRightButtonClicked;

        public event EventHandler EditTextCancelClick;

        public event EventHandler TitlebarModechanged;

        public event EventHandler<AppBarTextChangedEventArgs> EditTextChanged;

        /// <summary>A key of the search box before the keyboard takes it.</summary>
        public event EventHandler<string> EditTextKeyPreIme;

        public AppTitleBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // attachToRoot true makes the inflated views children of this bar, so FindViewById on
            // the bar finds them.
            LayoutInflater.From(context).Inflate(Resource.Layout.app_title_bar, this, true);
            mLeftIndicator = FindViewById<ImageView>(Resource.Id.action_bar_indicator_image);
            mBackIndicator = FindViewById<ImageView>(Resource.Id.homeAsUp);
            mIcon = FindViewById<ImageView>(Resource.Id.home);
            mTitle = FindViewById<TextView>(Resource.Id.action_bar_txt_title);
            mRightIndicator = FindViewById<ImageView>(Resource.Id.action_bar_right_indicator_image);
            mActions = FindViewById<ViewGroup>(Resource.Id.action_bar_title_group);
            mSearch = FindViewById<ViewGroup>(Resource.Id.search_bar);
            EditTxt = FindViewById<EditText>(Resource.Id.search_src_text);
            // The left and the back indicator raise the same event, so listeners cannot tell which
            // one was tapped.
            mLeftIndicator.Click += (sender, e) => OnHomeButtonClicked?.Invoke(this, EventArgs.Empty);
            mBackIndicator.Click += (sender, e) => OnHomeButtonClicked?.Invoke(this, EventArgs.Empty);
            mRightIndicator.Click += (sender, e) => OnRightButtonClicked?.Invoke(this, EventArgs.Empty);
            FindViewById(Resource.Id.search_close_btn).Click += (sender, e) => EditTextCancelClick?.Invoke(this, EventArgs.Empty);
            // Sends EditTxt.Text rather than the change arguments, so handlers always get the
            // whole text. This also fires when code sets SearchText.
            EditTxt.TextChanged += (sender, e) => EditTextChanged?.Invoke(this, new AppBarTextChangedEventArgs(EditTxt.Text));
            // Shows the title and hides the search box from the start. mMode is already Normal, so
            // changed is false and TitlebarModechanged is not raised.
            Mode = TitleBarMode.Normal;
        }

        public EditText EditTxt { get; private set; }

        /// <summary>
        /// Write-only. Setting it changes the search box text, which raises EditTextChanged.
        /// </summary>
        public string SearchText
        {
            set { EditTxt.Text = value; }
        }

        public TitleBarMode Mode
        {
            get { return mMode; }
            set
            {
                // Compared before mMode is overwritten, so the event fires only on a real switch,
                // for example Normal to Search, and not when Search is set again.
                var changed = mMode != value;
                mMode = value;
                // Visibilities are applied even when the mode does not change, so setting the same
                // mode shows the right views again.
                mSearch.Visibility = value == TitleBarMode.Search ? ViewStates.Visible : ViewStates.Gone;
                mTitle.Visibility = value == TitleBarMode.Search ? ViewStates.Gone : ViewStates.Visible;
                if (changed)
                {
                    TitlebarModechanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void SetLeftIndicatorState(ViewStates state)
        {
            mLeftIndicator.Visibility = state;
        }

        public void SetBackIndicatorState(ViewStates state)
        {
            mBackIndicator.Visibility = state;
        }

        public void SetRightIndicatorState(ViewStates state)
        {
            mRightIndicator.Visibility = state;
        }

        public void SetTitle(string title)
        {
            mTitle.Text = title;
        }

        public void SetTitle(int titleResId)
        {
            // The string is looked up once, when this is called.
            mTitle.Text = Context.GetString(titleResId);
        }

        public void SetTitleColor(Color color)
        {
            mTitle.SetTextColor(color);
        }

        public void SetIcon(int iconResId)
        {
            mIcon.SetImageResource(iconResId);
        }

        public void SetTitleCenter()
        {
            mTitle.Gravity = GravityFlags.Center;
        }

        public void SetTitleIconVisible(bool visible)
        {
            mIcon.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        public override void ClearFocus()
        {
            // The search box gives up focus before the bar itself does.
            EditTxt.ClearFocus();
            base.ClearFocus();
        }

        /// <summary>Adds a button with an icon to the bar; its label is its description.</summary>
        public ImageButton AddActionItem(int itemId, int iconResId, string label, EventHandler onClick)
        {
            // itemId becomes the button's view id, and the label serves as its content
            // description. Buttons are added to the end of the action group, in the order the
            // calls are made.
            var button = new ImageButton(Context) { Id = itemId, ContentDescription = label };
            button.SetImageResource(iconResId);
            button.Click += onClick;
            mActions.AddView(button);
            return button;
        }
    }
}
