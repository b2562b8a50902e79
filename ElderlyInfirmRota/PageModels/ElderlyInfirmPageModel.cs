/*
 * Backs the rota page: it keeps editable lists of elders and publishers, stores them as XML, and
 * renders an HTML visiting rota for a WebView. The constructor loads the database into two
 * observable collections. Their change handlers copy every add and remove back into the model, so
 * the on-screen lists and the saved data stay in step. Rota settings live in Xamarin.Essentials
 * Preferences, and each setter marks the page dirty, which enables the save command. Saving writes
 * the database and then rebuilds the page, either by XSL-transforming a generated XML file on
 * macOS or by writing the HTML directly with inlined CSS elsewhere.
 */
using ElderlyInfirmRota.Models;
using ElderlyInfirmRota.Resx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElderlyInfirmRota.PageModels
{
    public class ElderlyInfirmPageModel : BasePageModel
    {
        #region Properties
        /// <summary>
        /// This is the object that gets serialized; the two collections below are copies of its
        /// lists, kept in sync only through the CollectionChanged handlers.
        /// </summary>
        protected ElderlyInfirmRotaDataModal _modelData;
        public ObservableCollection<string> StylesList
        {
            get;
            set;
        }

        private string _selectedElderEntry;
        public string SelectedElderEntry
        {
            get { return _selectedElderEntry;  }
            set
            {
                _selectedElderEntry = value;
                OnPropertyChanged();
            }
        }

        private string _selectedPublisherEntry;
        public string SelectedPublisherEntry
        {
            get { return _selectedPublisherEntry; }
            set
            {
                _selectedPublisherEntry = value;
                OnPropertyChanged();
            }
        }

        private string _selectedElder;
        public string SelectedElder
        {
            get { return _selectedElder; }
            set
            {
                _selectedElder = value;
                OnPropertyChanged();
            }
        }
        private string _selectedPublisher;
        public string SelectedPublisher
        {
            get { return _selectedPublisher; }
            set
            {
                _selectedPublisher = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Localized month names, indexed from 0 for January and filled once in the constructor.
        /// </summary>
        public List<String> ListMonths { 
            get;
        }
        private HtmlWebViewSource _htmlSource;
        public HtmlWebViewSource HtmlSource
        {
            get { return _htmlSource; }
            set
            {
                _htmlSource = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<string> EldersCollection
        {
            get;
            set;
        }


        public ObservableCollection<string> PublishersCollection
        {
            get;
            set;
        }


        // parameters

        public int StartingMonthIndex
        {
            get
            {
                // Zero-based month index, where 0 is January, and 0 when nothing is stored.
                // Setting it writes the preference at once and marks the page dirty.
                return Preferences.Get(Defaults.PrefStartingMonth, 0);
            }
            set
            {
                Preferences.Set(Defaults.PrefStartingMonth, value);
                MakeDirty();
            }
        }
        public int StartingPublisherIndex
        {
            get
            {
                // Index into PublishersCollection of the publisher who takes the first row for the
                // first elder; -1 is treated as no publisher chosen.
                return Preferences.Get(Defaults.PrefStartingPublisher, 0);
            }
            set
            {
                Preferences.Set(Defaults.PrefStartingPublisher, value);
                MakeDirty();
            }
        }
        public string SelectedStylesheet
        {
            get
            {
                // RebuildHtmlSource adds the stored name to the styles folder with a .css or .xsl
                // extension.
                return Preferences.Get(Defaults.PrefStyleSheet, Defaults.ElderlyInfirmStylesheetFileName);
            }
            set
            {
                Preferences.Set(Defaults.PrefStyleSheet, value);
                MakeDirty();
            }
        }
        public int NumberMonthsIndex
        {
            get
            {
                // A picker index rather than a count: the rota covers NumberMonthsIndex + 1
                // months, so 0 gives one month.
                return Preferences.Get(Defaults.PrefNumberMonths, 0);
            }
            set
            {
                Preferences.Set(Defaults.PrefNumberMonths, value);
                MakeDirty();
            }
        }
        public int NumberPublishersIndex
        {
            get
            {
                // Also an index: each month lists NumberPublishersIndex + 1 publisher rows, so 2
                // gives three rows per month.
                return Preferences.Get(Defaults.PrefNumberPublishers, 0);
            }
            set
            {
                Preferences.Set(Defaults.PrefNumberPublishers, value);
                MakeDirty();
            }
        }
        private bool _isDirty;
        /// <summary>
        /// Setting IsDirty directly does not refresh the save command; MakeDirty and MakeClean also
        /// call ChangeCanExecute so the bound button updates.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }


        #endregion

        #region Command
        public Command<string> AddElderCommand { get; set; }
        public Command<string> DeleteElderCommand { get; set; }
        public Command<string> AddPublisherCommand { get; set; }
        public Command<string> DeletePublisherCommand { get; set; }
        /// <summary>
        /// Enabled only while IsDirty is true, through the can-execute delegate set in the
        /// constructor.
        /// </summary>
        public Command SaveAndUpdateCommand
        {
            get;
            set;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Indicates there are no changes to process.
        /// </summary>
        public void MakeClean()
        {
            IsDirty = false;
            SaveAndUpdateCommand.ChangeCanExecute();
        }
        /// <summary>
        /// Indicates there are changes that need to be saved.
        /// </summary>
        public void MakeDirty()
        {
            IsDirty = true;
            SaveAndUpdateCommand.ChangeCanExecute();
        }
        #endregion


        #region Constructors
        public ElderlyInfirmPageModel() : base()
        {

            // loadd the database; a missing or unreadable file starts with empty lists
            _modelData = ReadDatabase<ElderlyInfirmRotaDataModal>(_modelDataFilePath) ?? new ElderlyInfirmRotaDataModal();

            // Changes made in the UI reach _modelData through the handler attached next.
            EldersCollection = new ObservableCollection<string>(_modelData.ListElders);
            EldersCollection.CollectionChanged += OnEldersCollectionChanged;

            PublishersCollection = new ObservableCollection<String>(_modelData.ListPublishers);
            PublishersCollection.CollectionChanged += OnPublishersCollectionChanged;

            AddElderCommand = new Command<string>(OnAddElder);
            DeleteElderCommand = new Command<string>(OnDeleteElder);
            AddPublisherCommand = new Command<String>(OnAddPublisher);
            DeletePublisherCommand = new Command<string>(OnDeletePublisher);
            // The commands must exist before any preference-backed property is set below, because
            // those setters call MakeDirty, which calls SaveAndUpdateCommand.ChangeCanExecute.
            SaveAndUpdateCommand = new Command(OnSaveAndUpdate, () => {
                return IsDirty;
            });

            // MonthNames has a thirteenth entry, empty for 12-month calendars; TakeWhile stops at
            // it, so only real month names remain.
            ListMonths = new List<string>(DateTimeFormatInfo.CurrentInfo.MonthNames.TakeWhile(m => m != String.Empty));


            // Every construction resets the starting month to the current one; DateTime.Month is
            // 1-based, so March (3) becomes index 2.
            StartingMonthIndex = DateTime.Now.Month-1;
            // A stored -1 is reset to the first publisher once any publishers exist.
            if (StartingPublisherIndex == -1 && PublishersCollection.Count() > 0)
            {
                StartingPublisherIndex = 0;
            }


            // pick up the style sheets
            String fileExtention = @"*.css";
            // macOS renders through XSL, so its style choices come from .xsl files; other
            // platforms list .css files.
            if (Device.RuntimePlatform == Device.macOS)
            {
                fileExtention = @"*.xsl";
            }
            // Only bare file names are kept; a file Classic.css, for example, is listed as
            // Classic.
            var files = Directory.GetFiles(_stylesPath, fileExtention).Select(file => Path.GetFileNameWithoutExtension(file)).ToArray();
            StylesList = new ObservableCollection<string>(files);
            // If the saved sheet is not among the files found, the first file is chosen; with no
            // files the saved name is left unchanged.
            if(!StylesList.Contains(SelectedStylesheet) &&  StylesList.Count > 0)
            {
                SelectedStylesheet = StylesList[0];
            }
            // The setters above have set the dirty flag, so it is cleared last; Save stays
            // disabled until the user changes something.
            MakeClean();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the database from an XML source.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public T ReadDatabase<T>(string filePath)
        {
            // Every exception is swallowed, including the one thrown for a missing file, and
            // default(T) is returned, so callers get null for reference types and must handle it.
            try
            {
                if (!File.Exists(filePath))
                {
                    throw new ArgumentNullException(filePath + " not Exists");
                }

                using (var reader = new StreamReader(filePath))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                return (default(T));
            }
        }


        /// <summary>
        /// Save the database to the XML serialized file.
        /// </summary>
        public void SaveDatabase()
        {
            // StreamWriter replaces any existing file rather than appending to it, and errors from
            // writing propagate to the caller.
            _modelData.Sort();
            var serializer = new XmlSerializer(_modelData.GetType());
            using (var writer = new StreamWriter(_modelDataFilePath))
            {
                serializer.Serialize(writer, _modelData);
            }
        }


        /// <summary>
        /// Copies each change to EldersCollection into _modelData. Added items go to AddElder and
        /// removed ones to RemoveElder; a replace action fills both lists, so the new name is added
        /// and the old one removed. Null items are skipped.
        /// </summary>
        private void OnEldersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (string newItem in e.NewItems)
                {
                    if (newItem != null)
                    {
                        _modelData.AddElder(newItem);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (string oldItem in e.OldItems)
                {
                    if (oldItem != null)
                    {
                        _modelData.RemoveElder(oldItem);
                    }
                }
            }
            // Raised for the whole property, on top of the collection's own notification, so
            // bindings to EldersCollection refresh too.
            OnPropertyChanged("EldersCollection");
        }

        /// <summary>
        /// Same mirroring as for elders, applied to PublishersCollection and the model's publisher
        /// list.
        /// </summary>
        private void OnPublishersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (string newItem in e.NewItems)
                {
                    if (newItem != null)
                    {
                        _modelData.AddPublisher(newItem);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (string oldItem in e.OldItems)
                {
                    if (oldItem != null)
                    {
                        _modelData.RemovePublisher(oldItem);
                    }
                }
            }
            OnPropertyChanged("PublishersCollection");
        }

        public bool AddElder(string elder)
        {
            // Null or empty names are refused with false, and nothing changes.
            if (String.IsNullOrEmpty(elder))
            {
                return false;
            }

            // Contains uses ordinal string equality, so two names that differ only in case are
            // both kept.
            if (!EldersCollection.Contains(elder))
            {
                // Inserts before the first entry that String.Compare ranks after the new name, so
                // order holds as long as the list was already ordered. For example, adding Carol
                // to Alice, Bob, Dave inserts at index 2. A name that sorts last, or an empty
                // list, falls through to Add at the end.
                for (int i = 0; i < EldersCollection.Count; i++)
                {
                    if (String.Compare(elder, EldersCollection[i]) < 0)
                    {
                        // Insert raises CollectionChanged, so the name reaches _modelData through
                        // OnEldersCollectionChanged.
                        EldersCollection.Insert(i, elder);
                        SelectedElder = elder;
                        return true;
                    }
                }
                EldersCollection.Add(elder);
            }
            SelectedElder = elder;

            // Also returns true when the name is already present; nothing is added then, and the
            // name is selected, so a later Edit acts on it.
            return true;
        }

        /// <summary>
        /// Renames by removing then adding: the old name is dropped if present, and the new one is
        /// inserted in order and selected. An empty new name returns false before anything is
        /// removed; an old name that is not in the list makes this a plain add.
        /// </summary>
        public bool EditElder(string oldelder, string newelder)
        {
            if (String.IsNullOrEmpty(newelder))
            {
                return false;
            }

            if ( EldersCollection.Contains(oldelder))
            {
                EldersCollection.Remove(oldelder);
            }
            return AddElder(newelder);

        }
        /// <summary>
        /// Removing a name that is not in the list returns false inside Remove and raises no change
        /// event.
        /// </summary>
        public void RemoveElder(string elder)
        {
             EldersCollection.Remove(elder);
        }


        /// <summary>
        /// Same ordered insert and selection as AddElder. Publisher order is the rotation order,
        /// and inserting shifts later indices, so a stored StartingPublisherIndex can then refer to
        /// a different name.
        /// </summary>
        public bool AddPublisher(string publisher)
        {
            if (String.IsNullOrEmpty(publisher))
            {
                return false;
            }

            if (!PublishersCollection.Contains(publisher))
            {
                for (int i = 0; i < PublishersCollection.Count; i++)
                {
                    if (String.Compare(publisher, PublishersCollection[i]) < 0)
                    {
                        PublishersCollection.Insert(i, publisher);
                        SelectedPublisher = publisher;
                        return true;
                    }
                }
                PublishersCollection.Add(publisher);
            }
            SelectedPublisher = publisher;

            return true;
        }

        /// <summary>
        /// Renames as EditElder does; the new name may land at a different index and so change the
        /// rotation.
        /// </summary>
        public bool EditPublisher(string oldpublisher, string newpublisher)
        {
            if (String.IsNullOrEmpty(newpublisher))
            {
                return false;
            }

            if (PublishersCollection.Contains(oldpublisher))
            {
                PublishersCollection.Remove(oldpublisher);
            }
            return AddPublisher(newpublisher);

        }

        public void RemovePublisher(string publisher)
        {
            PublishersCollection.Remove(publisher);
        }




        /// <summary>
        /// Build an html file with the contents of the 
        /// structured version to be set back to the WebView
        /// in the update action.
        /// </summary>
        public void RebuildHtmlSource()
        {

            // get the parameters.
            int startingPublisher = StartingPublisherIndex;
            int startingMonth = StartingMonthIndex;
            int numberOfMonths = NumberMonthsIndex;
            int numberOfPublishers = NumberPublishersIndex;
            // publisherCount is the last valid index, not the count: with three publishers it is
            // 2, and indices wrap back to 0 once they pass it.
            int publisherCount = PublishersCollection.Count - 1;

            int currentPublisher;
            DateTime endDate;
            DateTime currentDate;


            // build a list of all the months in order from start +12
            DateTime date = new DateTime(DateTime.Now.Year, startingMonth+1, 1);
            // date starts on the 1st of the starting month in the current year and moves forward
            // to that month's first Monday. If the 1st is a Thursday, for example, it moves four
            // days to the 5th. Every week column is a Monday.
            while (date.DayOfWeek != DayOfWeek.Monday)
            {
                date = date.AddDays(1);
            }
            // monthList holds month indices from the starting month on, wrapping past December;
            // starting at 9 (October) it reads 9, 10, 11, 0, 1 … 8. Month block i takes its name
            // and expected month number from entry i.
            List<int> monthList = new List<int>();
            monthList.AddRange(Enumerable.Range(startingMonth,12-startingMonth));
            monthList.AddRange(Enumerable.Range(0, startingMonth));

            // Elders can't be given visits until there are publishers to rotate, so the page is
            // left as it was.
            if (EldersCollection.Count > 0 && PublishersCollection.Count == 0)
            {
                return;
            }

            // On macOS the rota goes to a temporary source.xml beside the style sheets, is
            // transformed with the chosen .xsl, and the XML file is then deleted. BaseUrl points
            // at the styles folder so relative references in the output resolve there. A failed
            // transform yields an empty page.
            if (Device.RuntimePlatform == Device.macOS)
            {
                String xslPath = Path.Combine(StylesPath, SelectedStylesheet + ".xsl");
                String cssPath = Path.Combine(StylesPath, SelectedStylesheet + ".css");
                String xmlPath = Path.Combine(StylesPath, "source.xml");

                CreateXMLDataFile(xmlPath, xslPath, cssPath);

                HtmlSource = new HtmlWebViewSource()
                {
                     Html = TransformXMLtoHTML(xmlPath,xslPath),
                     BaseUrl = _stylesPath
                };
                File.Delete(xmlPath);
                return;
            }


            // Assemble a html page from the NONXML style sheet
            String csspath = Path.Combine(StylesPath, SelectedStylesheet+ ".css");

            // check that there are peopel to rotate
            if (StartingPublisherIndex == -1) {
                return;
            }

            StringBuilder htmlSB = new StringBuilder();
            htmlSB.Append(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");

            htmlSB.AppendLine(@"<html dir=""ltr"" xmlns=""http://www.w3.org/1999/xhtml"">");
            htmlSB.AppendLine("<head>");
            htmlSB.AppendLine(@"<meta content=""text/html; charset=utf-8"" http-equiv=""Content-Type"" />");
            htmlSB.AppendLine(@"<title>Report</title>");
            htmlSB.AppendLine(@"<style type=""text/css"">");
            // The CSS text is copied into the style element; Append adds no line breaks, so the
            // lines are joined end to end.
            var styles = File.ReadAllLines(csspath);
            for (int i = 0; i < styles.Length; i++)
            {
                htmlSB.Append(styles[i]);
            }
            htmlSB.AppendLine(@"</style>");
            htmlSB.AppendLine("</head>");
            htmlSB.AppendLine("<body>");

            // Each elder gets a caption and a table with a month column, a name column and five
            // week columns, since a month holds at most five Mondays.
            foreach (var elder in EldersCollection)
            {
                htmlSB.AppendLine(String.Format(@"<p class=""ElderText"">{0}</p>", elder));
                htmlSB.AppendLine(@"<table class=""CalendarTable"">");
                htmlSB.AppendLine(@"<colgroup>");
                htmlSB.AppendLine(@"<col class=""columnMonth"" />");
                htmlSB.AppendLine(@"<col class=""columnName"" />");
                htmlSB.AppendLine(@"<col class=""columnWeek"" />");
                htmlSB.AppendLine(@"<col class=""columnWeek"" />");
                htmlSB.AppendLine(@"<col class=""columnWeek"" />");
                htmlSB.AppendLine(@"<col class=""columnWeek"" />");
                htmlSB.AppendLine(@"<col class=""columnWeek"" />");
                htmlSB.AppendLine(@"</colgroup>");


                // Every elder's table restarts at the first Monday of the starting month, but the
                // publisher carries on from where the rotation for the previous elder stopped.
                currentDate = date;
                currentPublisher = startingPublisher;


                // Each pass writes one month block: a heading row of localized labels, then one
                // row per publisher.
                for (int i = 0; i <= numberOfMonths; i++)
                {

                    endDate = DateTime.Now;
                    htmlSB.AppendLine(@"<tr>");
                    htmlSB.AppendLine(@"<td class=""LabelText"">"+AppResources.MonthString+"</td>");
                    htmlSB.AppendLine(@"<td class=""LabelText"">" + AppResources.NameString + "</td>");
                    htmlSB.AppendLine(@"<td class=""LabelText"">" + AppResources.Week1String + "</td>");
                    htmlSB.AppendLine(@"<td class=""LabelText"">" + AppResources.Week2String + "</td>");
                    htmlSB.AppendLine(@"<td class=""LabelText"">" + AppResources.Week3String + "</td>");
                    htmlSB.AppendLine(@"<td class=""LabelText"">" + AppResources.Week4String + "</td>");
                    htmlSB.AppendLine(@"<td class=""LabelText"">" + AppResources.Week5String + "</td>");
                    htmlSB.AppendLine(@"</tr>");


                    for (int j = 0; j <= numberOfPublishers; j++)
                    {
                        
                        // endDate restarts at the month's first Monday for each publisher row, so
                        // every publisher in a month is listed against the same dates.
                        endDate = currentDate;

                        // Wraps the rotation: with publishers A, B, C and two rows per month
                        // starting at C, the month lists C and then A.
                        if (currentPublisher > publisherCount)
                        {
                            currentPublisher = 0;
                        }
                        htmlSB.AppendLine(@"<tr>");
                        // The month name appears only on a month's first row; later rows get a
                        // non-breaking space.
                        htmlSB.AppendLine(String.Format(@"<td class=""MonthText"">{0}</td>", (j == 0) ? ListMonths[monthList[i]] : "&nbsp;"));
                        htmlSB.AppendLine(String.Format(@"<td class=""PublisherText"">{0}</td>", PublishersCollection[currentPublisher]));

                        var month = monthList[i]+1;
                        var count = 0;
                        // Lists the Mondays still in this month, a week apart; month is 1-based to
                        // match DateTime.Month. Starting from Monday the 5th in a 31-day month,
                        // this gives 5, 12, 19 and 26, then stops at the 2nd of the next month.
                        while (endDate.Month == month)
                        {
                            count++;
                            htmlSB.AppendLine(String.Format(@"<td><span class=""DateText"">{0}</span><br /><br /></td>", endDate.Day));
                            endDate = endDate.AddDays(7);
                        }
                        // Pads each row to five week cells so all rows line up; a month with four
                        // Mondays gets one empty cell.
                        if (count < 5)
                        {
                            for (var m = count; m < 5; m++)
                            {
                                htmlSB.AppendLine(@"<td>&nbsp;</td>");
                            }
                        }
                        htmlSB.AppendLine(@"</tr>");
                        currentPublisher++;
                    }

                    // endDate now holds the first Monday past the month, which is the next month's
                    // first Monday, so the next block starts there. This also carries from
                    // December into January of the following year.
                    currentDate = endDate;
                    if (currentPublisher > publisherCount)
                    {
                        currentPublisher = 0;
                    }
                }
                htmlSB.AppendLine(@"</table>");

                // Moves the next elder on by publishers-per-month times months. For example, with
                // 2 per month over 3 months the next elder starts 6 places later, wrapping round
                // the publishers.
                startingPublisher = startingPublisher + ((numberOfPublishers+1) * (numberOfMonths+1));
                // The modulo brings the start back into range; for example, a start of 1 plus 6
                // with four publishers gives 7, and 7 % 4 = 3.
                if (startingPublisher > publisherCount)
                {
                    startingPublisher %= publisherCount + 1;
                }
            }
            htmlSB.AppendLine("</body>");
            htmlSB.AppendLine("</html>");

            // Assigning a new source raises PropertyChanged, so the bound WebView reloads; no
            // BaseUrl is set because the CSS is inlined.
            HtmlSource = new HtmlWebViewSource()
            {
                Html = htmlSB.ToString()
            };

        }


        /// <summary>
        /// Create a data file with the rotation info.
        /// </summary>
        /// <param name="xmlpath"></param>
        /// <param name="xslpath"></param>
        /// <param name="csspath"></param>
        private void CreateXMLDataFile(string xmlpath, string xslpath, string csspath)
        {
            // get the parameters.
            int startingPublisher = StartingPublisherIndex;
            // Follows the same rotation, month order and Monday stepping as the HTML branch of
            // RebuildHtmlSource, but records the result as XML for the XSL sheet to lay out.
            int startingMonth = StartingMonthIndex;
            int numberOfMonths = NumberMonthsIndex;
            int numberOfPublishers = NumberPublishersIndex;
            int publisherCount = PublishersCollection.Count - 1;

            int currentPublisher;
            DateTime endDate;
            DateTime currentDate;


            // build a list of all the months in order from start +12
            DateTime date = new DateTime(DateTime.Now.Year, startingMonth + 1, 1);
            while (date.DayOfWeek != DayOfWeek.Monday)
            {
                date = date.AddDays(1);
            }
            List<int> monthList = new List<int>();
            monthList.AddRange(Enumerable.Range(startingMonth, 12 - startingMonth));
            monthList.AddRange(Enumerable.Range(0, startingMonth));


            // write the source file.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // The root ScheduleData carries Version and Direction attributes and holds a Labels
            // block of localized headings. Then comes one Elder per name with nested Calendars, a
            // Calendar with a Month attribute, Publishers, a Publisher with a Name, Weeks, and one
            // Week per Monday holding its Day.
            using (XmlWriter writer = XmlWriter.Create(xmlpath, settings))
            {
                // The processing instruction gives the XSL sheet by its full path.
                writer.WriteProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"" + xslpath + "\"");
                writer.WriteStartElement("ScheduleData");
                writer.WriteAttributeString("Version", "1");
                var direction = "ltr";
                // Direction records whether the current culture writes right to left, as rtl or
                // ltr.
                if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft)
                {
                    direction = "rtl";
                }
                writer.WriteAttributeString("Direction", direction);

                // Labels
                writer.WriteStartElement("Labels");
                writer.WriteElementString("Month", AppResources.MonthString);
                writer.WriteElementString("Name", AppResources.NameString);
                writer.WriteElementString("Week1", AppResources.Week1String);
                writer.WriteElementString("Week2", AppResources.Week2String);
                writer.WriteElementString("Week3", AppResources.Week3String);
                writer.WriteElementString("Week4", AppResources.Week4String);
                writer.WriteElementString("Week5", AppResources.Week5String);
                writer.WriteEndElement(); // Labels


                foreach (var elder in EldersCollection)
                {
                    writer.WriteStartElement("Elder");
                    writer.WriteAttributeString("Name", elder);
                    
                    writer.WriteStartElement("Calendars");
                                       
                    currentDate = date;
                    currentPublisher = startingPublisher;
                    for (int i = 0; i <= numberOfMonths; i++)
                    {
                        endDate = DateTime.Now;
                        writer.WriteStartElement("Calendar");
                        writer.WriteAttributeString("Month", ListMonths[monthList[i]]);
                        writer.WriteStartElement("Publishers");

                        for (int j = 0; j <= numberOfPublishers; j++)
                        {
                            endDate = currentDate;
                            if (currentPublisher > publisherCount)
                            {
                                currentPublisher = 0;
                            }
                            // <Publisher Name="...">
                            writer.WriteStartElement("Publisher");
                            writer.WriteAttributeString("Name", PublishersCollection[currentPublisher]);
                            writer.WriteStartElement("Weeks");

                            var month = monthList[i] + 1;
                            var count = 0;
                            // Only the real Mondays are written; unlike the HTML branch there is
                            // no padding to five weeks.
                            while (endDate.Month == month)
                            {
                                count++;
                                // <Week Day="1">
                                writer.WriteStartElement("Week");
                                writer.WriteAttributeString("Day", endDate.Day.ToString());
                                writer.WriteEndElement();
                                endDate = endDate.AddDays(7);
                            }
                            writer.WriteEndElement();  //Weeks
                            writer.WriteEndElement();  // Publisher
                            currentPublisher++;
                        }
                        writer.WriteEndElement();  //Publishers
                        writer.WriteEndElement(); // Calendar

                        currentDate = endDate;
                        if (currentPublisher > publisherCount)
                        {
                            currentPublisher = 0;
                        }
                    }
                    // </Calendars>
                    writer.WriteEndElement();
                    // </Elder>
                    writer.WriteEndElement();

                    startingPublisher = startingPublisher + ((numberOfPublishers + 1) * (numberOfMonths + 1));
                    if (startingPublisher > publisherCount)
                    {
                        startingPublisher %= publisherCount + 1;
                    }
                }
                // </ScheduleData>
                writer.WriteEndElement();
                // The file must be complete on disk before TransformXMLtoHTML reads it; leaving
                // the using block then closes the writer.
                writer.Flush();
            }
        }


        /// <summary>
        /// Converts the XML data file into an HTML page
        /// using the XSL stylesheet.
        /// </summary>
        /// <returns></returns>
        private String TransformXMLtoHTML(string xmlPath, string xslPath)
        {
            // Loads the XSL sheet and transforms the XML file into a string. Any exception during
            // loading or transforming gives an empty string, which RebuildHtmlSource then uses as
            // the page.
            try
            {
                XPathDocument xmlDoc = new XPathDocument(xmlPath);
                XslCompiledTransform xslTransformer = new XslCompiledTransform();
                xslTransformer.Load(xslPath);

                StringWriter sw = new StringWriter();
                xslTransformer.Transform(xmlDoc, null, sw);

                sw.Close();
                return sw.ToString();
            }
            catch (Exception)
            {

            }
            return String.Empty;
        }
        #endregion

        #region Action Methods

        private void OnSaveAndUpdate()
        {
            // Forces the light theme, writes the database and regenerates the page, and only then
            // clears the dirty flag. An exception from saving or rebuilding skips MakeClean, so
            // Save stays enabled.
            Application.Current.UserAppTheme = OSAppTheme.Light;
            SaveDatabase();
            RebuildHtmlSource();
            MakeClean();
        }

        private void OnAddElder(string name)
        {
            // After the add the page is marked dirty, and ChangeCanExecute enables Save.
            AddElder(name);
            // Make it dirty
            IsDirty = true;
            SaveAndUpdateCommand.ChangeCanExecute();
        }


        /// <summary>
        /// Delete the name
        /// </summary>
        /// <param name="name"></param>
        private void OnDeleteElder(string name)
        {
            // A null or empty name is ignored without marking the page dirty. Removal goes through
            // the collection, so the change handler also updates _modelData.
            if (String.IsNullOrEmpty(name))
            {
                return;
            }
            EldersCollection.Remove(name);
            IsDirty = true;
            SaveAndUpdateCommand.ChangeCanExecute();

        }

        private void OnAddPublisher(string name)
        {
            // Marks the page dirty after the add, as for elders.
            AddPublisher(name);
            IsDirty = true;
            SaveAndUpdateCommand.ChangeCanExecute();
        }


        /// <summary>
        /// Delete the name
        /// </summary>
        /// <param name="name"></param>
        private void OnDeletePublisher(string name)
        {
            // A null or empty name is ignored; otherwise removal through the collection also
            // updates _modelData and enables Save.
            if (String.IsNullOrEmpty(name))
            {
                return;
            }
            PublishersCollection.Remove(name);
            IsDirty = true;
            SaveAndUpdateCommand.ChangeCanExecute();
        }
        #endregion
    }
}
