/*
 * Static Xamarin.Forms helper whose single method takes a container layout and a child view to
 * center within it.
 */
using Xamarin.Forms;
using System;

namespace ValmeNia
{
    public static class UiLayout
    {
        public static void addToCenter (Layout container, View component)
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }
    }
}
