/*
 * Tracks the device position through the geolocator plugin and sends it to the server for promoter
 * users during allowed hours. Init loads the hour limits from the parameter table, subscribes to
 * position changes and starts a first fetch in the background. Every fetch updates the shared
 * Position and PositionMaps fields and raises OnLocationChanged. CheckSendLocation sends only
 * after the permission and time checks pass, and it fetches a fresh position first. GetPosition
 * reads Geolocator, so Init must have run before it.
 */
using telneza.data.sqlite;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System;
using UpLive.Collection.Hly;
using UpLive.Mvc.LctLocation;
using UpLive.Mvc.ParParameter;
using UpLive.Requests;
using System.Threading.Tasks;
using Xamarin.Forms.Maps;
using UpLive.Behaviour.User;
using UpLive.Business.Core.Login;

namespace UpLive.Behaviour.Location
{
    public static class BehaviourLocation
    {

        #region fields
        public delegate void LocationChanged();
        public static event LocationChanged OnLocationChanged;

        /// <summary>
        /// Stays null until Init finds a plugin instance, and it is assigned only once.
        /// </summary>
        private static IGeolocator Geolocator;
        public static Plugin.Geolocator.Abstractions.Position Position;
        public static Xamarin.Forms.Maps.Position PositionMaps;
        /// <summary>
        /// Whole hours read from the parameter table. A missing parameter leaves its limit null,
        /// and CheckTime then refuses to send.
        /// </summary>
        private static int? HourLimitMax;
        private static int? HourLimitMin;

        public static bool IsEnabled;
        public static bool IsAvailable;
        #endregion

        #region inits
        public static void Init()
        {
            InitHourLimits();
            // The guard keeps repeated Init calls from subscribing TrackPosition twice. The hour
            // limits above are still reloaded on each call.
            if (Geolocator == null)
            {
                Geolocator = CrossGeolocator.Current;
                if (Geolocator != null)
                {
                    Geolocator.DesiredAccuracy = 20;
                    Geolocator.PositionChanged += TrackPosition;
                    IsEnabled = Geolocator.IsGeolocationEnabled;

                    IsAvailable = Geolocator.IsGeolocationAvailable;
                    // Fire-and-forget, so any exception from this first fetch is not observed by
                    // the caller.
                    Task.Factory.StartNew(async () => await GetPosition());
                }
            }
        }
        private static void InitHourLimits()
        {
            ParParameterModel parMax = SQLiteModel.getObjectByProperty<ParParameterModel>("par_name", "location_hour_limit_max");
            ParParameterModel parMin = SQLiteModel.getObjectByProperty<ParParameterModel>("par_name", "location_hour_limit_min");

            HourLimitMax = parMax == null ? (int?)null : parMax.Value;
            HourLimitMin = parMin == null ? (int?)null : parMin.Value;
        }
        #endregion

        /// <summary>
        /// Declared async void because it is an event handler. The catch keeps a failed fetch from
        /// propagating to the plugin's event raiser.
        /// </summary>
        private static async void TrackPosition(object sender, PositionEventArgs e)
        {
            try
            {
                await GetPosition();
            }
            catch (Exception) { }
        }

        #region main
        private async static Task SendLocation()
        {
            await GetPosition();

            // If the fetch returned null, PositionMaps still holds the previous value, so the last
            // known coordinates are sent.
            RequestsUsr req = new RequestsUsr();
            await req.SendLocation(PositionMaps.Latitude, PositionMaps.Longitude);
        }
        public async static Task GetPosition()
        {
            IsEnabled = Geolocator.IsGeolocationEnabled;
            IsAvailable = Geolocator.IsGeolocationAvailable;
            Position = await Geolocator.GetPositionAsync(1000);
            if (Position != null)
            {
                PositionMaps = new Xamarin.Forms.Maps.Position(Position.Latitude, Position.Longitude);

                // The event is raised only when the plugin returned a position.
                if (OnLocationChanged != null)
                    OnLocationChanged();
            }
        }

        public static void CheckSendLocation()
        {
            if (CheckUserType() && CheckTime())
                Task.Factory.StartNew(async () => await SendLocation());
        }
        #endregion

        #region checkers
        /// <summary>
        /// Both hour bounds are inclusive on the hour value. With min 8 and max 18, 18:59 passes
        /// because 18 is not above 18, and 19:00 fails. Sundays and holidays are always rejected,
        /// and any exception counts as outside the window.
        /// </summary>
        private static bool CheckTime()
        {
            try
            {
                DateTime today = DateTime.Today;
                DateTime now = DateTime.Now;

                if (today.DayOfWeek == DayOfWeek.Sunday)
                    return false;

                if (!HourLimitMax.HasValue || !HourLimitMin.HasValue)
                    return false;

                if (now.Hour < HourLimitMin.Value || now.Hour > HourLimitMax.Value)
                    return false;

                if (CollectionHly.IsTodayHolyday())
                    return false;

                return true;
            }
            catch (Exception) { return false; }
        }
        /// <summary>
        /// Returns true only for the Promoter permission, and false if reading the permission
        /// throws.
        /// </summary>
        private static bool CheckUserType()
        {
            try
            {
                return BehaviourUser.permission == LoginController.Permissions.Promoter;
            }
            catch (Exception) { return false; }
        }
        #endregion
    }
}
