// Stand-in for the Mono.Android, Xamarin.Forms.Platform.Android and Plugin.CurrentActivity types that
// the Android head (009) uses: not the real platform. The phone stand-in (stubs/Device) plays the
// lifecycle: MainApplication.OnCreate, then MainActivity.OnCreate (Forms.Init, LoadApplication).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0 }
}
namespace Android.OS { public class Bundle { } }
namespace Android.Content { public class Context { } }
namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)] public sealed class ApplicationAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ActivityAttribute : Attribute
    { public string Label { get; set; } public string Icon { get; set; } public string Theme { get; set; } public bool MainLauncher { get; set; } }

    public class Application : Content.Context
    {
        public static Application Current { get; private set; }
        internal readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks>();
        public Application(IntPtr handle, Runtime.JniHandleOwnership transfer) { Current = this; }
        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks cb) => Callbacks.Add(cb);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks cb) => Callbacks.Remove(cb);
        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, OS.Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, OS.Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class Activity : Content.Context
    {
        IEnumerable<Application.IActivityLifecycleCallbacks> Callbacks => Application.Current?.Callbacks.ToArray() ?? new Application.IActivityLifecycleCallbacks[0];
        protected virtual void OnCreate(OS.Bundle savedInstanceState) { foreach (var c in Callbacks) c.OnActivityCreated(this, savedInstanceState); }
        protected virtual void OnResume() { foreach (var c in Callbacks) c.OnActivityResumed(this); }
        // what Android would call; used by the phone stand-in
        public void PerformCreate(OS.Bundle bundle) { OnCreate(bundle); foreach (var c in Callbacks) c.OnActivityStarted(this); OnResume(); }
    }
}
namespace Xamarin.Forms
{
    /// <summary>
    /// Init does nothing in this stub; the Xamarin.Forms Init sets up the Android platform services
    /// and device info, which HostPlatform.Init sets here.
    /// </summary>
    public static class Forms { public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle) { } }
}
namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static Xamarin.Forms.Application LoadedApplication { get; private set; }
        /// <summary>
        /// This stub only stores the application; the real LoadApplication also ties it to the
        /// activity and renders its MainPage as native views.
        /// </summary>
        protected void LoadApplication(Xamarin.Forms.Application application) => LoadedApplication = application;   // the phone stand-in takes it from here
    }
}
namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity { Android.App.Activity Activity { get; set; } }
    public static class CrossCurrentActivity { public static ICurrentActivity Current { get; } = new Impl(); class Impl : ICurrentActivity { public Android.App.Activity Activity { get; set; } } }
}
