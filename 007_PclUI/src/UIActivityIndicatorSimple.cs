/*
 * Full-screen overlay Grid with a centered spinner that blocks touches while a task runs. It
 * starts fully transparent and input-transparent. Show enables input capture, starts the spinner
 * and fades to Alpha, while Hide reverses this after a delay. The Grid holds one star row and one
 * star column, so the overlay fills its parent.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using PclUI.Extensions;

namespace PclUI
{
    /**
     * UIActivityIndicatorSimple
     *
     * A transparent layer that prevents user interaction when running a server task.
     */
    public class UIActivityIndicatorSimple : Grid
    {
        private Color Background;
        private Color Foreground;
        private ActivityIndicator Indicator;

        private double  Alpha;
        private uint    AnimationDuration;

        public UIActivityIndicatorSimple(Color background, Color foreground, double alpha = 0.65f, uint animationDuration = 250)
        {
            Background  = background;
            Foreground  = foreground;

            Alpha             = alpha;
            AnimationDuration = animationDuration;

            Init();
        }

        private void Init()
        {
            InitDefinitions();
            InitIndicator();
        }

        private void InitIndicator()
        {
            Indicator = new ActivityIndicator
            {
                Color       = Foreground,
                IsEnabled   = true,
                IsRunning   = false,
                IsVisible   = false,
                VerticalOptions     = LayoutOptions.Center,
                HorizontalOptions   = LayoutOptions.Center,
            };

            // The coordinates are 1-based, so the indicator lands in the single cell at row 0,
            // column 0.
            this.AddChild(this.Indicator, 1, 1, 1, 1);
        }

        private void InitDefinitions()
        {
            this.AddRow();
            this.AddColumn();

            this.Opacity                = 0;
            this.InputTransparent       = true;

            this.BackgroundColor        = Background;
            this.VerticalOptions        = LayoutOptions.Fill;
            this.HorizontalOptions      = LayoutOptions.Fill;
        }

        public async Task Hide()
        {
            // Waits one animation duration before hiding, so the overlay stays up at least that
            // long after Hide is called.
            await Task.Delay((int) AnimationDuration);

            // Touches pass through again before the fade-out starts, so the page is usable while
            // the overlay fades.
            this.InputTransparent = true;
            this.Indicator.IsVisible = this.Indicator.IsRunning = false;

            await this.FadeTo(0, AnimationDuration, Easing.CubicInOut);
        }

        public async Task Show()
        {
            // Input capture is set first, so touches are blocked from the start of the fade-in
            // rather than after it.
            this.InputTransparent       = false;
            this.Indicator.IsVisible    = this.Indicator.IsRunning = true;
            
            await this.FadeTo(Alpha, AnimationDuration, Easing.CubicInOut);
        }
    }
}
