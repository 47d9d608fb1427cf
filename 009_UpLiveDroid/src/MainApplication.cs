/*
 * Android Application subclass that registers itself for activity lifecycle callbacks while it is
 * alive. It keeps Plugin.CurrentActivity pointed at the activity most recently created, started or
 * resumed, so libraries that need the current Activity can find it without being handed one.
 */
using System;

using Android.App;
using Android.Runtime;

namespace UpLive.Droid
{
    //You can specify additional application information in this attribute
    [Application]
    public class MainApplication : Application, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Xamarin.Android needs this constructor shape to build the managed wrapper around the
        /// application object that Java creates.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transfer)
          : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            RegisterActivityLifecycleCallbacks(this);
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }

        /// <summary>
        /// Created, Started and Resumed all set the current activity. Whichever of them fired last
        /// wins, so an activity coming back from the background becomes current again. The other
        /// callbacks leave the reference as it is.
        /// </summary>
        public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
