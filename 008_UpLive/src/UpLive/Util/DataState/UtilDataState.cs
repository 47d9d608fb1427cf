/*
 * Field-only data holders: a template with two untyped delegates, and a labelled integer amount.
 */
using Xamarin.Forms;

using System;

namespace UpLive.Util.DataState
{
    public class UtilDataState
    {
        public DataTemplate template;
        public Delegate loader;
        public Delegate callback;
    }
    public class UtilDataItem
    {
        public string display;
        public int amount;
    }
}
