using System.Globalization;

namespace telneza.culture
{
    public static class UtilCulture
    {
        private static CultureInfo _culture;

        /// <summary>
        /// Culture of the app's converters. Unless set here, it is the app's default culture (the
        /// older start sets CultureInfo.DefaultThreadCurrentCulture to pt-BR), else the current one.
        /// </summary>
        public static CultureInfo culture
        {
            get { return _culture ?? CultureInfo.DefaultThreadCurrentCulture ?? CultureInfo.CurrentCulture; }
            set { _culture = value; }
        }
    }
}
