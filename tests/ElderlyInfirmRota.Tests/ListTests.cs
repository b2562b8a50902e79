/*
 * Exercises the two name lists of the rota page and the XML data file behind them. ExerciseList
 * runs one script of Add, Edit, Cancel, Delete and duplicate names through a list's buttons and
 * entry, and the elder and publisher tests hand it their own controls and collection, so both
 * lists must behave alike. The other tests check that Update writes both lists sorted and a
 * restart shows them, that the data model refuses empty names and folds duplicates, and that a
 * missing or broken file reads as null and leaves the app with empty lists.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using ElderlyInfirmRota.Models;
using ElderlyInfirmRota.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace ElderlyInfirmRota.Tests
{
    public class ListTests
    {
        [Fact]
        public void EldersAddEditCancelAndDelete()
        {
            AppHost.Start();
            var page = AppHost.Page;
            ExerciseList(page.ListElders, page.SelectedElderEntry, page.ElderEntryApplyButton, page.ElderEntryCancelButton,
                page.AddElderButton, page.EditElderButton, page.DeleteElderButton, AppHost.Model.EldersCollection);
        }

        [Fact]
        public void PublishersAddEditCancelAndDelete()
        {
            AppHost.Start();
            var page = AppHost.Page;
            ExerciseList(page.ListPublishers, page.SelectedPublisherEntry, page.PublisherEntryApplyButton, page.PublisherEntryCancelButton,
                page.AddPublisherButton, page.EditPublisherButton, page.DeletePublisherButton, AppHost.Model.PublishersCollection);
        }

        void ExerciseList(ListView list, Entry entry, Button apply, Button cancel, Button add, Button edit, Button delete,
            ObservableCollection<string> names)
        {
            // Add: sorted place, selected, Save & Update enabled.
            foreach (var name in new[] { "Cy", "Ann", "Bob" })
            {
                // The asserts below expect exactly these three names, so the script relies on
                // AppHost.Start giving a fresh HOME with empty lists.
                AppHost.AddName(add, entry, apply, name);
            }
            // Cy was added first yet ends last, so each Apply puts the name in sorted place; Bob,
            // added last, stays selected.
            Assert.Equal(new[] { "Ann", "Bob", "Cy" }, names);
            Assert.Equal("Bob", list.SelectedItem);
            Assert.True(AppHost.Page.UpdateButton.IsEnabled);

            // Edit: a tapped row fills the entry; Edit, a new name and Apply replace it.
            AppHost.TapRow(list, "Ann");
            Assert.Equal("Ann", entry.Text);
            // Tapping a row selects it, which fills the entry and enables both Edit and Delete.
            Assert.True(edit.IsEnabled && delete.IsEnabled);
            AppHost.Click(edit);
            entry.Text = "Abe";
            AppHost.Click(apply);
            // Abe replaces Ann in place and still sorts first, since Abe comes before Bob.
            Assert.Equal(new[] { "Abe", "Bob", "Cy" }, names);

            // Cancel after Edit puts the selected name back; after Add it empties the entry.
            list.SelectedItem = "Bob";
            AppHost.Click(edit);
            entry.Text = "Bert";
            AppHost.Click(cancel);
            Assert.Equal("Bob", entry.Text);
            // Cancel closes the entry together with Apply and Cancel.
            Assert.False(entry.IsEnabled || apply.IsEnabled || cancel.IsEnabled);
            AppHost.Click(add);
            entry.Text = "Dan";
            AppHost.Click(cancel);
            // After Add there is no earlier name to put back, so the entry is emptied and the list
            // is untouched.
            Assert.Equal("", entry.Text);
            Assert.False(entry.IsEnabled || apply.IsEnabled || cancel.IsEnabled);
            Assert.Equal(new[] { "Abe", "Bob", "Cy" }, names);

            // Apply with an empty entry adds nothing and leaves the entry open.
            AppHost.Click(add);
            // Apply on an empty entry: the count stays 3 and the entry stays open for typing.
            AppHost.Click(apply);
            Assert.Equal(3, names.Count);
            Assert.True(entry.IsEnabled && apply.IsEnabled);
            AppHost.Click(cancel);

            // Delete asks first: No keeps the name, Yes removes it.
            list.SelectedItem = "Cy";
            // AnswerAlerts unsubscribes this test before subscribing again, so the Yes handler
            // below replaces the No handler instead of both answering.
            var alerts = AppHost.AnswerAlerts(this, false);
            AppHost.Click(delete);
            Assert.Equal(new[] { "Are you sure you want to delete Cy?" }, alerts);
            Assert.Contains("Cy", names);
            alerts = AppHost.AnswerAlerts(this, true);
            AppHost.Click(delete);
            Assert.Equal(new[] { "Abe", "Bob" }, names);

            // Apply of a name already listed selects it: Edit then replaces that name, not the
            // one selected before, and Cancel after Edit puts it back.
            list.SelectedItem = "Abe";
            // Bob is already listed, so Apply adds nothing and moves the selection from Abe to
            // Bob.
            AppHost.AddName(add, entry, apply, "Bob");
            AppHost.Click(edit);
            entry.Text = "Bea";
            AppHost.Click(apply);
            // Edit acted on Bob, so Bea replaced Bob and Abe is untouched.
            Assert.Equal(new[] { "Abe", "Bea" }, names);
            AppHost.Click(edit);
            entry.Text = "Abe";
            // Renaming Bea to Abe, a name already listed, merges the two, so the list shrinks to
            // one Abe.
            AppHost.Click(apply);
            AppHost.Click(edit);
            AppHost.Click(cancel);
            Assert.Equal("Abe", entry.Text);
            Assert.Equal(new[] { "Abe" }, names);
            // Removes the Yes-answering handler so alerts raised after this script get no
            // automatic answer from it.
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
        }

        [Fact]
        public void SaveWritesTheSortedListsAndTheNextStartShowsThem()
        {
            AppHost.Start();
            AppHost.AddNames(new[] { "Cy", "Ann" }, new[] { "Pat", "Dee" });
            // The names were added out of order, so the file checks below show that Update saves
            // them sorted.
            AppHost.Click(AppHost.Page.UpdateButton);

            var data = XDocument.Load(AppHost.DataFile).Root;
            Assert.Equal(new[] { "Ann", "Cy" }, data.Element("Elders").Elements("Elder").Select(e => e.Value));
            Assert.Equal(new[] { "Dee", "Pat" }, data.Element("Publishers").Elements("Publisher").Select(e => e.Value));
            // Restart reads the same HOME, so the lists shown come from the file just written.
            AppHost.Restart();
            Assert.Equal(new[] { "Ann", "Cy" }, AppHost.Page.ListElders.ItemsSource.Cast<string>());
            Assert.Equal(new[] { "Dee", "Pat" }, AppHost.Page.ListPublishers.ItemsSource.Cast<string>());
        }

        [Fact]
        public void DataModelRefusesEmptyNamesAndDuplicatesAndSorts()
        {
            var data = new ElderlyInfirmRotaDataModal { ListElders = new() { "Cy", "Ann" }, ListPublishers = new() { "Pat" } };

            // Empty and null names are refused with false and leave the lists as they were.
            Assert.False(data.AddElder(""));
            Assert.False(data.EditElder("Cy", ""));
            Assert.False(data.EditPublisher("Pat", null));
            // Duplicates return true without a second copy: adding Ann again and renaming Cy to
            // Ann leave one Ann.
            Assert.True(data.AddElder("Ann"));
            Assert.True(data.EditElder("Cy", "Ann"));
            Assert.True(data.AddPublisher("Pat"));
            Assert.True(data.EditPublisher("Pat", "Dee"));
            Assert.Equal(new[] { "Ann" }, data.ListElders);
            Assert.Equal(new[] { "Dee" }, data.ListPublishers);

            data.AddElder("Bob");
            data.AddElder("Abe");
            data.AddPublisher("Cal");
            // The lists are checked only after Sort, which orders both alphabetically: Abe, Ann,
            // Bob and Cal, Dee.
            data.Sort();
            Assert.Equal(new[] { "Abe", "Ann", "Bob" }, data.ListElders);
            Assert.Equal(new[] { "Cal", "Dee" }, data.ListPublishers);
        }

        [Fact]
        public void ReadDatabaseGivesNullForAMissingOrBrokenFileAndTheAppStartsEmpty()
        {
            AppHost.Start();
            var broken = Path.Combine(AppHost.Home, "broken.xml");
            File.WriteAllText(broken, "<ElderlyInfirmRotaData>");

            // ReadDatabase returns null rather than throwing, both for a path that does not exist
            // and for XML that stops after its root's start tag.
            Assert.Null(AppHost.Model.ReadDatabase<ElderlyInfirmRotaDataModal>(Path.Combine(AppHost.Home, "missing.xml")));
            Assert.Null(AppHost.Model.ReadDatabase<ElderlyInfirmRotaDataModal>(broken));

            // A broken data file, or none where nothing installs it, starts with empty lists that save.
            File.WriteAllText(AppHost.DataFile, "<ElderlyInfirmRotaData>");
            // The broken file is at the app's own data path, so Restart reads it and has to fall
            // back to empty lists.
            AppHost.Restart();
            Assert.Empty(AppHost.Model.EldersCollection);
            AppHost.AddNames(new[] { "Ann" }, new string[0]);
            // Update overwrites the broken file with a valid one holding the new name.
            AppHost.Click(AppHost.Page.UpdateButton);
            Assert.Contains("<Elder>Ann</Elder>", File.ReadAllText(AppHost.DataFile));
            File.Delete(AppHost.DataFile);
            // With the data file deleted, a new page model also starts with empty lists.
            Assert.Empty(new ElderlyInfirmPageModel().PublishersCollection);
        }
    }
}
