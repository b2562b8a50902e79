using System.Xml.Serialization;
using System.Collections.Generic;
namespace ElderlyInfirmRota.Models
{
    /// <summary>
    /// The XML root element is named ElderlyInfirmRotaData, so renaming this class leaves saved
    /// files readable, but changing this name breaks loading of existing files.
    /// </summary>
    [XmlType("ElderlyInfirmRotaData")]
    public class ElderlyInfirmRotaDataModal
    {
        /// <summary>
        /// Both lists start empty, and are replaced through the properties or filled by
        /// deserialization.
        /// </summary>
        private List<string> _listelders = new List<string>();
        private List<string> _listpublishers = new List<string>();

        /// <summary>
        /// The element and item names form the saved file layout; changing them leaves older files
        /// loading with this list empty or null.
        /// </summary>
        [XmlArray("Elders")]
        [XmlArrayItem("Elder")]
        public List<string> ListElders
        {
            get { return _listelders; }
            set { _listelders = value; }
        }

        [XmlArray("Publishers")]
        [XmlArrayItem("Publisher")]
        public List<string> ListPublishers
        {
            get { return _listpublishers; }
            set { _listpublishers = value; }
        }

        public ElderlyInfirmRotaDataModal()
        {
        }

        /// <summary>
        /// For adding new elder to the current model
        /// </summary>
        /// <param name="elder"></param>
        /// <returns></returns>
        public bool AddElder(string elder)
        {
            // A null or empty name is rejected with false, while a name already in the list still
            // returns true without adding a second copy.
            if (string.IsNullOrEmpty(elder))
            {
                return false;
            }
            if (!this.ListElders.Contains(elder))
            {
                this.ListElders.Add(elder);
            }
            return true;
        }

        /// <summary>
        /// For editing the selected elder name in the model
        /// </summary>
        /// <param name="newelder"></param>
        /// <param name="oldelder"></param>
        /// <returns></returns>
        public bool EditElder(string oldelder, string newelder)
        {
            // The empty check comes before the removal so a rejected rename leaves the old name in
            // place.
            if (string.IsNullOrEmpty(newelder))
            {
                return false;
            }
            // If the old name is absent, this simply adds the new name; if the new name already
            // exists, the old one is dropped and no duplicate appears.
            if (this.ListElders.Contains(oldelder))
            {
                this.ListElders.Remove(oldelder);
            }
            return AddElder(newelder);
        }

        /// <summary>
        /// For removing the selected elder in the model
        /// </summary>
        /// <param name="elder"></param>
        public void RemoveElder(string elder)
        {
            // Removing a name that is not in the list does nothing.
            this.ListElders.Remove(elder);
        }

        /// <summary>
        /// For adding new publisher to the current model
        /// </summary>
        /// <param name="publisher"></param>
        /// <returns></returns>
        public bool AddPublisher(string publisher)
        {
            if (string.IsNullOrEmpty(publisher))
            {
                return false;
            }
            if (!this.ListPublishers.Contains(publisher))
            {
                this.ListPublishers.Add(publisher);
            }
            return true;
        }

        /// <summary>
        /// For editing the selected publisher name in the model
        /// </summary>
        /// <param name="newpublisher"></param>
        /// <param name="oldpublisher"></param>
        /// <returns></returns>
        public bool EditPublisher(string oldpublisher, string newpublisher)
        {
            // The empty check comes before the removal so a rejected rename leaves the old name in
            // place.
            if (string.IsNullOrEmpty(newpublisher))
            {
                return false;
            }
            // If the old name is absent, this simply adds the new name; if the new name already
            // exists, the old one is dropped and no duplicate appears.
            if (this.ListPublishers.Contains(oldpublisher))
            {
                this.ListPublishers.Remove(oldpublisher);
            }
            return AddPublisher(newpublisher);
        }

        /// <summary>
        /// For removing the selected publisher in the model
        /// </summary>
        /// <param name="publisher"></param>
        public void RemovePublisher(string publisher)
        {
            this.ListPublishers.Remove(publisher);
        }

        /// <summary>
        /// For sorting the list of elders and publisher
        /// </summary>
        public void Sort()
        {
            // Sorting uses the default string comparer of the current culture, so the order can
            // differ between devices.
            this.ListElders.Sort();
            this.ListPublishers.Sort();
        }
    }
}
