// The phone stand-in's start: what Android does when the app is launched, without Android.
using Android.Runtime;
using Xamarin.Forms.Platform.Android;

namespace PhoneStandIn;

public static class Phone
{
    /// Creates MainApplication and calls OnCreate, then creates MainActivity and runs its OnCreate
    /// (Forms.Init, LoadApplication); the host then starts the loaded application.
    public static UiHost Start()
    {
        // the device's own folders, where the app keeps its databases and settings
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify));
        var application = new UpLive.Droid.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        application.OnCreate();
        var activity = new UpLive.Droid.MainActivity();
        return new UiHost(() => { activity.PerformCreate(null); return FormsAppCompatActivity.LoadedApplication; });
    }
}
