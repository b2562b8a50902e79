using System.Collections.Generic;
using Xamarin.Forms;
using ElderlyInfirmRota.PageModels;
using ElderlyInfirmRota.Resx;

namespace ElderlyInfirmRota.Pages
{
    public partial class ElderlyInfirmPage : ContentPage
    {
        /// <summary>
        /// Create the delegate for the DataTemplate
        /// </summary>
        /// <param name="tapped">The list's handler of a single tap on a row</param>
        /// <returns></returns>
        DataTemplate LoadDataTemplate(System.EventHandler tapped) => new DataTemplate(() =>
        {
            // Each call builds a fresh cell, so every row gets its own tap recognizer and label.
            var cell = new ViewCell();
            var tapRecognizer = new TapGestureRecognizer {
                NumberOfTapsRequired = 1
            };
            // A single tap on the row is routed to the list's handler.
            tapRecognizer.Tapped += tapped;

            var stack = new StackLayout
            {
                Padding = new Thickness(2),
                GestureRecognizers = {
                    tapRecognizer
                }
            };
            var label = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Padding = new OnPlatform<Thickness>
                {
                    Platforms =
                    {
                        new On
                        {
                            // Only iOS gets the extra vertical padding; other platforms keep the
                            // label's default padding.
                            Platform = new List<string>()
                            {
                                Device.iOS
                            },
                            Value = new Thickness(0, 5, 0, 4)
                        }
                    }
                }
            };
            // Binds to the item itself, since the list items are plain strings.
            label.SetBinding(Label.TextProperty, ".");
            stack.Children.Add(label);
            cell.View = stack;

            return cell;
        });// end of DataTemplate loader
    }


}
