/*
 * Flashes a label's text colour or a box view's fill colour as click feedback. Each helper passes
 * length 100 to ColorTo to fade to a second colour, then length 200 to fade back, awaiting both
 * steps in order. Two overloads then run a follow-up action, either a task or a command, only
 * after the flash ends.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PclUI.Extensions;
using Xamarin.Forms;
using UpLive.UI.Constants;

namespace UpLive
{
    public static class UIAnimations
    {
        public async static Task ClickHighlight(Label label, Task task)
        {
            await label.ColorTo( ColorPalette.WHITE, ColorPalette.GRAY, c => label.TextColor = c, 100 );
            await label.ColorTo( ColorPalette.GRAY, ColorPalette.WHITE, c => label.TextColor = c, 200 );
            // Awaiting after the flash means this finishes only when both the animation and the
            // task are done, and a faulted task rethrows here.
            await task;
            return;
        }

        public async static Task ClickHighlight(Label label, Command comm)
        {
            await label.ColorTo( ColorPalette.WHITE, ColorPalette.GRAY, c => label.TextColor = c, 100 );
            await label.ColorTo( ColorPalette.GRAY, ColorPalette.WHITE, c => label.TextColor = c, 200 );
            // Execute is called with a null parameter and is not awaited, so work the command
            // starts may outlast this method.
            comm.Execute(null);
            return;
        }

        /// <summary>
        /// Omitted colours default to white and gray, and the flash always ends on the from colour,
        /// whatever colour the label had before.
        /// </summary>
        public async static Task ClickHighlight(this Label label, Color? from = null, Color? to = null)
        {
            if(!from.HasValue)
                from = ColorPalette.WHITE;
            if(!to.HasValue)
                to = ColorPalette.GRAY;

            await label.ColorTo( from.Value, to.Value, c => label.TextColor = c, 100 );
            await label.ColorTo( to.Value, from.Value, c => label.TextColor = c, 200 );
            return;
        }

        public async static Task ClickHighlightOnView(this BoxView view, Color? from = null, Color? to = null)
        {
            if(!from.HasValue)
                from = ColorPalette.WHITE;
            if(!to.HasValue)
                to = ColorPalette.GRAY;

            await view.ColorTo( from.Value, to.Value, c => view.Color = c, 100 );
            await view.ColorTo( to.Value, from.Value, c => view.Color = c, 200 );
            return;
        }
    }
}
