/*
 * Builds the page's whole interface in code: three framed panels stacked in the left column
 * (elders, publishers, settings) and a report preview spanning all three rows on the right. Lists,
 * pickers, the web view and the update button take their data through bindings to the page's
 * binding context, while the other buttons call this class's click handlers.
 */
namespace ElderlyInfirmRota.Pages
{
    using ElderlyInfirmRota.PageModels;
    using ElderlyInfirmRota.Resx;
    using Xamarin.Forms;

    public partial class ElderlyInfirmPage : ContentPage
    {
        #region Components
#pragma warning disable CS8618 // Non-nullable field is uninitialized. Consider declaring as nullable.
        /// <summary>
        /// Set to the page itself as the first step of InitializeComponent.
        /// </summary>
        private ElderlyInfirmPage MainPage;

        // User can view, add, amend or remover Eldery and Infirm
        public ListView ListElders;
        /// <summary>
        /// Starts disabled, as do its apply and cancel buttons.
        /// </summary>
        public Entry SelectedElderEntry;
        public Button ElderEntryApplyButton;
        public Button ElderEntryCancelButton;
        public Button AddElderButton;
        public Button EditElderButton;
        public Button DeleteElderButton;

        // User can view, add, amend or remover Publishers
        public ListView ListPublishers;
        public Entry SelectedPublisherEntry;
        public Button PublisherEntryApplyButton;
        public Button PublisherEntryCancelButton;
        public Button AddPublisherButton;
        public Button EditPublisherButton;
        public Button DeletePublisherButton;

        // User can update the schedule
        public Picker StartingMonthPicker;
        public Picker StartingPublisherPicker;
        /// <summary>
        /// Items are "1" to "12", so a bound NumberMonthsIndex of 0 means one month.
        /// </summary>
        public Picker NumberMonthsPicker;
        /// <summary>
        /// Items are "1" to "5", so index 2 means three visits.
        /// </summary>
        public Picker NumberPublishersPicker;
        public Button UpdateButton;

        // User can preview Schedule
        public WebView ScheduleWebView;

        // User can print the HTML report
        public Button PrintButton;

        // Stylesheet controls
        public Picker StylesPicker;
        public Button InstallStyleButton;
#pragma warning restore CS8618 // Non-nullable field is uninitialized. Consider declaring as nullable.
        #endregion

        /// <summary>
        /// Grid columns split 2:3, giving the left panels 40% of the width; rows split 3:3:2.
        /// </summary>
        private void InitializeComponent()
        {
            MainPage = this;
            Title = "Elderly and Infirm Rota";

            var buttonStyle = new Style(typeof(Button));
            buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(5) });
            Resources.Add(buttonStyle);

            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(20) : new Thickness(0);

            double smallEntryFont = Device.GetNamedSize(NamedSize.Small, typeof(Entry));
            double smallPickerFont = Device.GetNamedSize(NamedSize.Small, typeof(Picker));

            StackLayout CreateHeader(string icon, string heading)
            {
                var iconLabel = new Label
                {
                    FontFamily = "FontAwesomeSolid",
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    Text = icon,
                };
                iconLabel.SetAppThemeColor(Label.TextColorProperty, Color.DarkGray, Color.LightGray);

                return new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        iconLabel,
                        new Label { HorizontalTextAlignment = TextAlignment.Center, Text = heading },
                    },
                };
            }

            Frame CreateFrame(int row, View content)
            {
                var frame = new Frame
                {
                    Margin = new Thickness(5),
                    Padding = new Thickness(10),
                    HasShadow = false,
                    Content = content,
                };
                frame.SetAppThemeColor(Frame.BorderColorProperty, Color.Black, Color.White);
                Grid.SetRow(frame, row);
                Grid.SetColumn(frame, 0);
                return frame;
            }

            RelativeLayout CreateButtonRow(Button addButton, Button editButton, Button deleteButton)
            {
                var layout = new RelativeLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
                layout.Children.Add(addButton,
                    xConstraint: Constraint.RelativeToParent(parent => 0d),
                    widthConstraint: Constraint.RelativeToParent(parent => parent.Width * 0.3333));
                layout.Children.Add(editButton,
                    xConstraint: Constraint.RelativeToParent(parent => parent.Width * 0.3333),
                    widthConstraint: Constraint.RelativeToParent(parent => parent.Width * 0.3333));
                layout.Children.Add(deleteButton,
                    xConstraint: Constraint.RelativeToParent(parent => parent.Width * 0.6666),
                    widthConstraint: Constraint.RelativeToParent(parent => parent.Width * 0.3333));
                return layout;
            }

            // Elderly and infirm
            ListElders = new ListView
            {
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ItemTemplate = LoadDataTemplate(TapGestureRecognizer_ElderList_Single),
            };
            ListElders.ItemSelected += ListElders_ItemSelected;
            ListElders.SetBinding(ListView.ItemsSourceProperty, "EldersCollection");
            ListElders.SetBinding(ListView.SelectedItemProperty, "SelectedElder", BindingMode.TwoWay);

            SelectedElderEntry = new Entry
            {
                FontSize = smallEntryFont,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsEnabled = false,
                Placeholder = AppResources.EnterNamePlaceholder,
                VerticalTextAlignment = TextAlignment.Center,
            };

            ElderEntryApplyButton = new Button
            {
                HorizontalOptions = LayoutOptions.End,
                IsEnabled = false,
                Text = AppResources.ApplyButton,
            };
            ElderEntryApplyButton.Clicked += ElderEntryApplyButton_Clicked;

            ElderEntryCancelButton = new Button
            {
                HorizontalOptions = LayoutOptions.End,
                IsEnabled = false,
                Text = AppResources.CancelButton,
            };
            ElderEntryCancelButton.Clicked += ElderEntryCancelButton_Clicked;

            AddElderButton = new Button { Text = AppResources.AddButton };
            AddElderButton.Clicked += AddElderButton_Clicked;
            EditElderButton = new Button { Text = AppResources.EditButton };
            EditElderButton.Clicked += EditElderButton_Clicked;
            DeleteElderButton = new Button { Text = AppResources.DeleteButton };
            DeleteElderButton.Clicked += DeleteElderButton_Clicked;

            var eldersLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children =
                {
                    CreateHeader("\uF508", AppResources.EldersHeading),
                    ListElders,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { SelectedElderEntry, ElderEntryApplyButton, ElderEntryCancelButton },
                    },
                    CreateButtonRow(AddElderButton, EditElderButton, DeleteElderButton),
                },
            };

            // Publishers
            ListPublishers = new ListView
            {
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.StartAndExpand,
                ItemTemplate = LoadDataTemplate(TapGestureRecognizer_PublisherList_Single),
            };
            ListPublishers.ItemSelected += ListPublishers_ItemSelected;
            ListPublishers.SetBinding(ListView.ItemsSourceProperty, "PublishersCollection");
            ListPublishers.SetBinding(ListView.SelectedItemProperty, "SelectedPublisher", BindingMode.TwoWay);

            SelectedPublisherEntry = new Entry
            {
                FontSize = smallEntryFont,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsEnabled = false,
                Placeholder = AppResources.EnterNamePlaceholder,
                VerticalTextAlignment = TextAlignment.Center,
            };

            PublisherEntryApplyButton = new Button
            {
                Padding = new Thickness(2),
                HorizontalOptions = LayoutOptions.End,
                IsEnabled = false,
                Text = AppResources.ApplyButton,
            };
            PublisherEntryApplyButton.Clicked += PublisherEntryApplyButton_Clicked;

            PublisherEntryCancelButton = new Button
            {
                Padding = new Thickness(2),
                HorizontalOptions = LayoutOptions.End,
                IsEnabled = false,
                Text = AppResources.CancelButton,
            };
            PublisherEntryCancelButton.Clicked += PublisherEntryCancelButton_Clicked;

            AddPublisherButton = new Button { Text = AppResources.AddButton };
            AddPublisherButton.Clicked += AddPublisherButton_Clicked;
            EditPublisherButton = new Button { Text = AppResources.EditButton };
            EditPublisherButton.Clicked += EditPublisherButton_Clicked;
            DeletePublisherButton = new Button { Text = AppResources.DeleteButton };
            DeletePublisherButton.Clicked += DeletePublisherButton_Clicked;

            var publishersLayout = new StackLayout
            {
                Children =
                {
                    CreateHeader("\uF500", AppResources.PublishersHeading),
                    ListPublishers,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { SelectedPublisherEntry, PublisherEntryApplyButton, PublisherEntryCancelButton },
                    },
                    CreateButtonRow(AddPublisherButton, EditPublisherButton, DeletePublisherButton),
                },
            };

            // Settings
            StartingMonthPicker = new Picker
            {
                Title = AppResources.SelectPlaceholder,
                FontSize = smallPickerFont,
            };
            StartingMonthPicker.SetBinding(Picker.ItemsSourceProperty, "ListMonths");
            StartingMonthPicker.SetBinding(Picker.SelectedIndexProperty, "StartingMonthIndex");

            StartingPublisherPicker = new Picker
            {
                Title = AppResources.SelectPlaceholder,
                FontSize = smallPickerFont,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            StartingPublisherPicker.SetBinding(Picker.ItemsSourceProperty, "PublishersCollection");
            StartingPublisherPicker.SetBinding(Picker.SelectedIndexProperty, "StartingPublisherIndex");

            NumberMonthsPicker = new Picker
            {
                Title = AppResources.SelectPlaceholder,
                FontSize = smallPickerFont,
            };
            NumberMonthsPicker.SetBinding(Picker.SelectedIndexProperty, "NumberMonthsIndex");
            for (int months = 1; months <= 12; months++)
            {
                NumberMonthsPicker.Items.Add(months.ToString());
            }

            NumberPublishersPicker = new Picker
            {
                Title = AppResources.SelectPlaceholder,
                FontSize = smallPickerFont,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            NumberPublishersPicker.SetBinding(Picker.SelectedIndexProperty, "NumberPublishersIndex");
            for (int visits = 1; visits <= 5; visits++)
            {
                NumberPublishersPicker.Items.Add(visits.ToString());
            }

            UpdateButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsEnabled = false,
                Text = AppResources.SaveAndUpdateButton,
                VerticalOptions = LayoutOptions.End,
            };
            UpdateButton.SetBinding(Button.CommandProperty, "SaveAndUpdateCommand");

            var settingsLayout = new StackLayout
            {
                Children =
                {
                    CreateHeader("\uF085", AppResources.SettingsHeading),
                    new ScrollView
                    {
                        Padding = new Thickness(10),
                        Content = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                new Label { Text = AppResources.StartingMonthLabel },
                                StartingMonthPicker,
                                new Label { Text = AppResources.StartingPublisherLabel },
                                StartingPublisherPicker,
                                new Label { Text = AppResources.NumberOfMonthsLabel },
                                NumberMonthsPicker,
                                new Label { Text = AppResources.VisitsPerMonthLabel },
                                NumberPublishersPicker,
                            },
                        },
                    },
                    UpdateButton,
                },
            };

            // Report preview
            ScheduleWebView = new WebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            ScheduleWebView.SetBinding(WebView.SourceProperty, "HtmlSource");

            var printIcon = new Label
            {
                FontFamily = "FontAwesomeSolid",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                Text = "\uF02F",
                VerticalOptions = LayoutOptions.Center,
            };
            printIcon.SetAppThemeColor(Label.TextColorProperty, Color.DarkGray, Color.LightGray);

            var howToPrintLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = Device.RuntimePlatform == Device.macOS,
                Text = AppResources.HowToPrintString,
            };

            PrintButton = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = Device.RuntimePlatform == Device.iOS,
                Text = AppResources.PrintButton,
                VerticalOptions = LayoutOptions.Center,
            };
            PrintButton.Clicked += PrintButton_Clicked;

            StylesPicker = new Picker
            {
                Title = "Select",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            StylesPicker.SetBinding(Picker.ItemsSourceProperty, "StylesList");
            StylesPicker.SetBinding(Picker.SelectedItemProperty, "SelectedStylesheet");

            InstallStyleButton = new Button
            {
                Text = AppResources.InstallButton,
                VerticalOptions = LayoutOptions.Center,
            };
            InstallStyleButton.Clicked += InstallStyleButton_Clicked;

            var stylesLayout = new StackLayout
            {
                Margin = new Thickness(5),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label { Text = AppResources.StyleLabel, VerticalTextAlignment = TextAlignment.Center },
                    StylesPicker,
                    InstallStyleButton,
                },
            };
            Grid.SetRow(stylesLayout, 1);
            Grid.SetColumn(stylesLayout, 0);
            Grid.SetColumnSpan(stylesLayout, 2);

            var previewFrame = new Frame
            {
                HasShadow = false,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Children =
                    {
                        CreateHeader("\uF1EA", AppResources.ReportPreviewHeading),
                        ScheduleWebView,
                        new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.Center,
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.Center,
                            Children = { printIcon, howToPrintLabel, PrintButton },
                        },
                        stylesLayout,
                    },
                },
            };
            Grid.SetRow(previewFrame, 0);
            Grid.SetRowSpan(previewFrame, 3);
            Grid.SetColumn(previewFrame, 1);

            var grid = new Grid
            {
                Margin = Device.RuntimePlatform == Device.macOS ? new Thickness(5) : new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                },
            };
            grid.Children.Add(CreateFrame(0, eldersLayout));
            grid.Children.Add(CreateFrame(1, publishersLayout));
            grid.Children.Add(CreateFrame(2, settingsLayout));
            grid.Children.Add(previewFrame);

            Content = grid;
        }
    }
}
