/*
 * Code-behind for a page that edits two name lists, elders and publishers, through the page model,
 * shows the schedule in a web view, installs style files and prints the schedule. Each list
 * follows the same cycle: select or Add, then Edit, then Apply or Cancel, with Delete available on
 * a selection. Button enable states and one mode flag per list track which step is active. Apply
 * in edit mode removes the selected item and then adds the entry text, so an edit is a replace.
 * Each time the page appears it resets the model and rebuilds the schedule HTML.
 */
using ElderlyInfirmRota.PageModels;
using ElderlyInfirmRota.Resx;
using System;
using System.IO;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElderlyInfirmRota.Pages
{
    public partial class ElderlyInfirmPage : ContentPage
    {
        /// <summary>
        /// True only from an Edit click until Apply; Apply then replaces the selected elder, and
        /// Cancel restores that elder's text into the entry. Add and Apply set it back to false.
        /// </summary>
        private bool _editingElderMode;
        /// <summary>
        /// Same role as the elder flag, for the publisher list.
        /// </summary>
        private bool _editingPublisherMode;
        /// <summary>
        /// Created once with the page and used as its binding context, so every list change goes
        /// through its commands.
        /// </summary>
        private ElderlyInfirmPageModel _pageModel = new ElderlyInfirmPageModel();

        public ElderlyInfirmPage()
        {
            InitializeComponent();
            BindingContext = _pageModel;
            _editingElderMode = false;
            _editingPublisherMode = false;
            // No item is selected yet, so Edit and Delete start disabled; the ItemSelected
            // handlers turn them on.
            EditElderButton.IsEnabled = false;
            DeleteElderButton.IsEnabled = false;
            EditPublisherButton.IsEnabled = false;
            DeletePublisherButton.IsEnabled = false;
            // Each navigation the web view reports is cancelled, and its URL goes to the system
            // launcher, so links open outside the app and the schedule stays on screen.
            ScheduleWebView.Navigating += (s, e) =>
            {
                e.Cancel = true;
                try
                {
                    Launcher.OpenAsync(e.Url);
                }
                catch (System.Exception ex)
                {
                    // An unexpected error occurred. No browser may be installed on the device.
                }
            };
        }

        async void InstallStyleButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Per-platform filter: a MIME type on Android, a uniform type identifier on iOS and
            // extensions on macOS.
            var customFileType = new FilePickerFileType(
                                   new Dictionary<DevicePlatform, System.Collections.Generic.IEnumerable<string>> {
                                       { DevicePlatform.Android, new[] { "text/css" } },
                                       { DevicePlatform.iOS, new[] { "public.css" } },
                                       { DevicePlatform.macOS, new[] { "xsl", "css" } }
                                   }
            );

            // Several files may be picked at once; when the picker returns null, nothing happens.
            var fileResult = await FilePicker.PickMultipleAsync(
                new PickOptions
                {
                    FileTypes = customFileType,
                    PickerTitle = AppResources.SelectFilesString
                }
            );

            if (fileResult != null)
            {
                foreach (FileResult file in fileResult)
                {
                    // Each file is copied into the model's styles folder under its own name. If a
                    // file of that name already exists, that pick is skipped, so nothing is
                    // overwritten and no picker entry is added twice.
                    string outPath = Path.Combine(_pageModel.StylesPath, file.FileName);
                    if (!File.Exists(outPath))
                    {
                        File.Copy(file.FullPath, outPath);
                        // Only .xsl files become choices in StylesPicker, by base name
                        // ("Large.xsl" gives "Large"); .css files are copied but not listed. The
                        // comparison is case-sensitive, so ".XSL" is not listed.
                        if (Path.GetExtension(file.FileName) == ".xsl")
                        {
                            string name = Path.GetFileNameWithoutExtension(file.FileName);
                            StylesPicker.ItemsSource.Add(name);
                        }
                    }
                }
            }
        }

        void TapGestureRecognizer_ElderList_Single(System.Object sender, System.EventArgs e)
        {
            // A tap on a row's layout selects the item bound to that row, which in turn runs
            // ListElders_ItemSelected.
            StackLayout sl = sender as StackLayout;
            ListElders.SelectedItem = sl.BindingContext;
        }

        void TapGestureRecognizer_PublisherList_Single(System.Object sender, System.EventArgs e)
        {
            StackLayout sl = sender as StackLayout;
            ListPublishers.SelectedItem = sl.BindingContext;
            // Unlike the elder list, a tap here also moves focus to the list.
            ListPublishers.Focus();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the schedule shows current data when the user returns
            // to this page.
            _pageModel.MakeClean();
            _pageModel.RebuildHtmlSource();
        }

        void ListElders_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // The entry mirrors the selection; Delete and Edit read the name from this entry.
            SelectedElderEntry.Text = e.SelectedItem.ToString();
            EditElderButton.IsEnabled = true;
            DeleteElderButton.IsEnabled = true;
        }

        async void DeleteElderButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // The prompt fills AreYouSureString with the entry text, and the delete uses that same
            // text rather than ListElders.SelectedItem.
            if (await DisplayAlert(AppResources.DeleteElderTitle,
                       String.Format(AppResources.AreYouSureString, SelectedElderEntry.Text),
                       AppResources.YesButton,
                       AppResources.NoButton))
            {
                _pageModel.DeleteElderCommand.Execute(SelectedElderEntry.Text);
                SelectedElderEntry.Text = string.Empty;
                EditElderButton.IsEnabled = false;
                DeleteElderButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Clears the entry and disables Add, Edit and Delete, leaving only Apply and Cancel active
        /// until one of them ends the step.
        /// </summary>
        void AddElderButton_Clicked(System.Object sender, System.EventArgs e)
        {
            SelectedElderEntry.Text = string.Empty;
            AddElderButton.IsEnabled = false;
            EditElderButton.IsEnabled = false;
            DeleteElderButton.IsEnabled = false;
            SelectedElderEntry.IsEnabled = true;
            ElderEntryApplyButton.IsEnabled = true;
            ElderEntryCancelButton.IsEnabled = true;
            SelectedElderEntry.Focus();
            _editingElderMode = false;
        }

        void ElderEntryCancelButton_Clicked(System.Object sender, System.EventArgs e)
        {
            AddElderButton.IsEnabled = true;
            // After an Add, the entry is cleared. After an Edit, the selected item's text is put
            // back, undoing whatever was typed.
            if (!_editingElderMode)
            {
                SelectedElderEntry.Text = string.Empty;
                EditElderButton.IsEnabled = false;
                DeleteElderButton.IsEnabled = false;
            }
            else
            {
                SelectedElderEntry.Text = ListElders.SelectedItem.ToString();
                EditElderButton.IsEnabled = true;
                DeleteElderButton.IsEnabled = true;
            }
            SelectedElderEntry.IsEnabled = false;
            ElderEntryApplyButton.IsEnabled = false;
            ElderEntryCancelButton.IsEnabled = false;
        }

        void ElderEntryApplyButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // An empty entry returns early, leaving entry mode active so the user can type a name
            // or cancel.
            if (string.IsNullOrEmpty(SelectedElderEntry.Text))
            {
                return;
            }
            // Old item out first, new text in: editing "Smith" to "Smyth" runs DeleteElderCommand
            // with "Smith" and then AddElderCommand with "Smyth".
            if (_editingElderMode)
            {
                _pageModel.DeleteElderCommand.Execute(ListElders.SelectedItem);
            }
            _pageModel.AddElderCommand.Execute(SelectedElderEntry.Text);
            // Edit and Delete are enabled after both Add and Edit, and the entry keeps the applied
            // text.
            AddElderButton.IsEnabled = true;
            EditElderButton.IsEnabled = true;
            DeleteElderButton.IsEnabled = true;
            SelectedElderEntry.IsEnabled = false;
            ElderEntryApplyButton.IsEnabled = false;
            ElderEntryCancelButton.IsEnabled = false;
            _editingElderMode = false;
        }

        void EditElderButton_Clicked(System.Object sender, System.EventArgs e)
        {
            SelectedElderEntry.IsEnabled = true;
            AddElderButton.IsEnabled = false;
            EditElderButton.IsEnabled = false;
            DeleteElderButton.IsEnabled = false;
            ElderEntryApplyButton.IsEnabled = true;
            ElderEntryCancelButton.IsEnabled = true;
            SelectedElderEntry.Focus();
            _editingElderMode = true;
        }

        /// <summary>
        /// Mirrors the elder selection handler for publishers.
        /// </summary>
        void ListPublishers_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            SelectedPublisherEntry.Text = e.SelectedItem.ToString();
            EditPublisherButton.IsEnabled = true;
            DeletePublisherButton.IsEnabled = true;
        }

        void PublisherEntryApplyButton_Clicked(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(SelectedPublisherEntry.Text))
            {
                return;
            }
            // As with elders, an edit deletes the selected publisher and then adds the entry text.
            if (_editingPublisherMode)
            {
                _pageModel.DeletePublisherCommand.Execute(ListPublishers.SelectedItem);
            }
            _pageModel.AddPublisherCommand.Execute(SelectedPublisherEntry.Text);
            AddPublisherButton.IsEnabled = true;
            EditPublisherButton.IsEnabled = true;
            DeletePublisherButton.IsEnabled = true;
            SelectedPublisherEntry.IsEnabled = false;
            PublisherEntryApplyButton.IsEnabled = false;
            PublisherEntryCancelButton.IsEnabled = false;
            _editingPublisherMode = false;
        }

        void PublisherEntryCancelButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Add is always re-enabled, and in either mode the entry and its buttons end disabled.
            AddPublisherButton.IsEnabled = true;
            if (!_editingPublisherMode)
            {
                SelectedPublisherEntry.Text = string.Empty;
                EditPublisherButton.IsEnabled = false;
                DeletePublisherButton.IsEnabled = false;
            }
            else
            {
                SelectedPublisherEntry.Text = ListPublishers.SelectedItem.ToString();
                EditPublisherButton.IsEnabled = true;
                DeletePublisherButton.IsEnabled = true;
            }
            SelectedPublisherEntry.IsEnabled = false;
            PublisherEntryApplyButton.IsEnabled = false;
            PublisherEntryCancelButton.IsEnabled = false;
        }

        /// <summary>
        /// Starts an add: the entry is cleared and only Apply and Cancel stay active.
        /// </summary>
        void AddPublisherButton_Clicked(System.Object sender, System.EventArgs e)
        {
            SelectedPublisherEntry.Text = string.Empty;
            AddPublisherButton.IsEnabled = false;
            EditPublisherButton.IsEnabled = false;
            DeletePublisherButton.IsEnabled = false;
            SelectedPublisherEntry.IsEnabled = true;
            PublisherEntryApplyButton.IsEnabled = true;
            PublisherEntryCancelButton.IsEnabled = true;
            SelectedPublisherEntry.Focus();
            _editingPublisherMode = false;
        }

        /// <summary>
        /// Starts an edit of the selected publisher; the flag makes Apply replace that item.
        /// </summary>
        void EditPublisherButton_Clicked(System.Object sender, System.EventArgs e)
        {
            SelectedPublisherEntry.IsEnabled = true;
            AddPublisherButton.IsEnabled = false;
            EditPublisherButton.IsEnabled = false;
            DeletePublisherButton.IsEnabled = false;
            PublisherEntryApplyButton.IsEnabled = true;
            PublisherEntryCancelButton.IsEnabled = true;
            SelectedPublisherEntry.Focus();
            _editingPublisherMode = true;
        }

        async void DeletePublisherButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Confirms with the entry text, which is also the value passed to
            // DeletePublisherCommand.
            if (await DisplayAlert(AppResources.DeletePublisherTitle,
                       String.Format(AppResources.AreYouSureString, SelectedPublisherEntry.Text),
                       AppResources.YesButton,
                       AppResources.NoButton))
            {
                _pageModel.DeletePublisherCommand.Execute(SelectedPublisherEntry.Text);
                SelectedPublisherEntry.Text = string.Empty;
                EditPublisherButton.IsEnabled = false;
                DeletePublisherButton.IsEnabled = false;
            }
        }

        void PrintButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Gets the platform's IPrintService implementation from DependencyService and passes
            // it the web view, so the printout is whatever the schedule view currently shows.
            DependencyService.Get<IPrintService>().Print(ScheduleWebView);
        }
    }
}
