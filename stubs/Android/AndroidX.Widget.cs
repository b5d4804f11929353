// Stand-in for AndroidX AppCompat, DrawerLayout, ViewPager, Core and Preference: an activity with a
// toolbar action bar, drawers that open and close (closed drawers are not on screen), a pager that
// shows its current page, compat helpers that read the app's resources, and permissions granted unless refused, then granted again only by the answer to a request.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ActionBar SupportActionBar { get; private set; }
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => SupportActionBar = toolbar == null ? null : new ActionBar();
    }

    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar() { }
        /// <summary>
        /// Both setters do nothing here; in AndroidX they show the up arrow on the toolbar and let
        /// the home button be tapped.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetHomeButtonEnabled(bool enabled) { }
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        public ActionBarDrawerToggle(Android.App.Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes) { }

        /// <summary>
        /// SyncState and the listener methods do nothing here, and the constructor keeps neither
        /// the activity nor the drawer layout; in AndroidX the toggle keeps the toolbar's drawer
        /// icon in step with the drawer.
        /// </summary>
        public void SyncState() { }
        public virtual void OnDrawerOpened(View drawerView) { }
        public virtual void OnDrawerClosed(View drawerView) { }
        public virtual void OnDrawerSlide(View drawerView, float slideOffset) { }
        public virtual void OnDrawerStateChanged(int newState) { }
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        public AlertDialog(Context context) : base(context) { }

        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context) { }
            public new AlertDialog Create() => Fill(new AlertDialog(Context));
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool ShowText { get; set; }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    // Children with layout_gravity start/left or end/right are drawers; a closed drawer is not on
    // screen. Opening and closing happen at once (no animation).
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;

        readonly HashSet<View> mOpen = new HashSet<View>();
        readonly List<IDrawerListener> mListeners = new List<IDrawerListener>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        View DrawerFor(int gravity) => Children.FirstOrDefault(c => c.LayoutGravity != 0 && c.LayoutGravity == (gravity & 7));

        public void OpenDrawer(View drawerView)
        {
            // Any view is accepted here, and only OnDrawerOpened is called; AndroidX throws
            // IllegalArgumentException for a view that is not a drawer, and it also calls
            // OnDrawerStateChanged and OnDrawerSlide.
            if (drawerView == null || !mOpen.Add(drawerView))
                return;
            mListeners.ToList().ForEach(l => l.OnDrawerOpened(drawerView));
        }

        public void OpenDrawer(int gravity) =>
            OpenDrawer(DrawerFor(gravity) ?? throw new Java.Lang.IllegalArgumentException("No drawer view found with gravity " + ((gravity & 7) == 3 ? "LEFT" : "RIGHT")));

        public void CloseDrawer(View drawerView)
        {
            if (drawerView == null || !mOpen.Remove(drawerView))
                return;
            mListeners.ToList().ForEach(l => l.OnDrawerClosed(drawerView));
        }

        /// <summary>
        /// A gravity with no drawer is ignored here; AndroidX throws IllegalArgumentException, as
        /// OpenDrawer does.
        /// </summary>
        public void CloseDrawer(int gravity) => CloseDrawer(DrawerFor(gravity));
        public bool IsDrawerOpen(View drawer) => mOpen.Contains(drawer);
        public bool IsDrawerOpen(int drawerGravity) => mOpen.Contains(DrawerFor(drawerGravity));

        public void AddDrawerListener(IDrawerListener listener) => mListeners.Add(listener);

        // Locking a drawer closed closes it, as on Android.
        public void SetDrawerLockMode(int lockMode, View drawerView)
        {
            if (lockMode == LockModeLockedClosed)
                CloseDrawer(drawerView);
        }

        internal bool Shows(View child) => child.LayoutGravity == 0 || mOpen.Contains(child);

        internal override string DumpState =>
            base.DumpState + string.Concat(mOpen.Select(d => d.LayoutGravity == 3 ? " [left drawer open]" : " [right drawer open]"));

        public interface IDrawerListener
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    // Shows one page: the adapter's item for CurrentItem.
    public class ViewPager : ViewGroup
    {
        PagerAdapter mAdapter;
        Java.Lang.Object mCurrentObject;
        readonly List<IOnPageChangeListener> mListeners = new List<IOnPageChangeListener>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public PagerAdapter Adapter
        {
            get => mAdapter;
            set
            {
                DestroyCurrent();
                if (mAdapter != null)
                    mAdapter.Pager = null;
                mAdapter = value;
                if (mAdapter != null)
                    mAdapter.Pager = this;
                CurrentItem = 0;
                Populate();
            }
        }

        public int CurrentItem { get; private set; }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            // An item out of range is ignored here, where AndroidX clamps it to the first or last
            // page; smoothScroll is ignored too.
            if (mAdapter == null || item < 0 || item >= mAdapter.Count || item == CurrentItem)
                return;
            DestroyCurrent();
            CurrentItem = item;
            Populate();
            mListeners.ToList().ForEach(l => l.OnPageSelected(item));
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => mListeners.Add(listener);

        internal void DataSetChanged()
        {
            if (mCurrentObject != null && CurrentItem < mAdapter.Count && mAdapter.GetItemPosition(mCurrentObject) != PagerAdapter.PositionNone)
                return;
            DestroyCurrent();
            CurrentItem = Math.Max(0, Math.Min(CurrentItem, mAdapter.Count - 1));
            Populate();
        }

        void Populate()
        {
            // Only the current page is instantiated; AndroidX also keeps the neighbouring page on
            // each side and calls SetPrimaryItem and FinishUpdate.
            if (mAdapter != null && mAdapter.Count > 0)
                mCurrentObject = mAdapter.InstantiateItem(this, CurrentItem);
        }

        void DestroyCurrent()
        {
            if (mCurrentObject != null)
                mAdapter.DestroyItem(this, CurrentItem, mCurrentObject);
            mCurrentObject = null;
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1, PositionNone = -2;

        internal ViewPager Pager;

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("Required method InstantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new NotSupportedException("Required method DestroyItem was not overridden");
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual void NotifyDataSetChanged() => Pager?.DataSetChanged();
    }
}

namespace AndroidX.Core.Content
{
    public class ContextCompat
    {
        protected ContextCompat() { }

        public static int GetColor(Context context, int id) => Android.Content.Res.Resources.ColorOf(id);
        public static Drawable GetDrawable(Context context, int id) => new Drawable { ResourceId = id };
        // A permission is granted until the user refuses it. Then it stays denied until a request is
        // answered while the user allows it; a request refused by the user is remembered for the rationale.
        internal static readonly HashSet<string> NotGranted = new HashSet<string>(), Refusing = new HashSet<string>(), RefusedRequests = new HashSet<string>();

        public static Permission CheckSelfPermission(Context context, string permission) => NotGranted.Contains(permission) ? Permission.Denied : Permission.Granted;

        // The user's answer to the app's request for the permission.
        internal static bool Answer(string permission)
        {
            if (Refusing.Contains(permission))
                RefusedRequests.Add(permission);
            else
                NotGranted.Remove(permission);
            return CheckSelfPermission(null, permission) == Permission.Granted;
        }
    }
}

namespace AndroidX.Core.App
{
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        protected ActivityCompat() { }

        // As on Android: true once the app's request was refused while the permission is still not granted.
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => RefusedRequests.Contains(permission) && NotGranted.Contains(permission);

        public interface IOnRequestPermissionsResultCallback
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults);
        }
    }

    public class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Android.App.Notification mNotification = new Android.App.Notification();

            public Builder(Context context, string channelId) { mNotification.ChannelId = channelId; }

            public Builder SetContentIntent(Android.App.PendingIntent intent) { mNotification.ContentIntent = intent; return this; }
            public Builder SetSmallIcon(int icon) { mNotification.Icon = icon; return this; }
            // Ticker and time are only drawn on a phone.
            public Builder SetTicker(string tickerText) => this;
            public Builder SetWhen(long when) => this;
            public Builder SetContentTitle(string title) { mNotification.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { mNotification.ContentText = text; return this; }
            public Builder SetColor(int argb) { mNotification.Color = argb; return this; }
            public Builder SetSound(Android.Net.Uri sound) { mNotification.Sound = sound; return this; }
            public Builder SetStyle(Style style) { mNotification.BigText = (style as BigTextStyle)?.Text; return this; }
            public Android.App.Notification Build() => mNotification;
        }

        public abstract class Style : Java.Lang.Object { }

        // The expanded notification's text.
        public class BigTextStyle : Style
        {
            internal string Text { get; private set; }
            public BigTextStyle BigText(string text) { Text = text; return this; }
        }
    }
}

namespace AndroidX.Core.Widget
{
    public static class TextViewCompat
    {
        public static void SetTextAppearance(TextView textView, int resId) => textView.TextAppearance = resId;
    }
}

namespace AndroidX.Core.View
{
    public static class GravityCompat
    {
        public const int Start = 8388611, End = 8388613;
    }
}

namespace AndroidX.Preference
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
            context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
    }
}
