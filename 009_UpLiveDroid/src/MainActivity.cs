/*
 * Android entry activity: as the launcher it starts first, sets up Xamarin.Forms with itself and
 * the saved state, and only then builds and loads the shared App.
 */
using Android.App;
using Android.OS;

namespace UpLive.Droid
{
    [Activity(Label = "UpLive", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
