/*
 * Provides the shared base for page models: it works out the app's folder paths once, at
 * construction, and raises property-change notifications for bindings. The root folder sits in a
 * Library folder under the user's documents, and the styles folder and the database file sit
 * beneath the root. Derived models read these protected fields.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace ElderlyInfirmRota.PageModels
{
    public abstract class BasePageModel : INotifyPropertyChanged
    {
        #region Properties
        protected string _rootPath;
        public string RootPath { get { return _rootPath;  } }
        protected string _stylesPath;
        public string StylesPath { get { return _stylesPath; } }
        /// <summary>
        /// Path for the file location
        /// </summary>
        public string DatabaseFilePath
        {
            get
            {
                return _modelDataFilePath;
            }
        }
        protected string _modelDataFilePath;
        #endregion

        #region Constructors
        protected BasePageModel()
        {
            // Paths are only combined here and not created, so the folders must already exist
            // before anything reads or writes them.
            string libraryPath = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Library");
            _rootPath = System.IO.Path.Combine(libraryPath, Defaults.AppDirectoryName);
            _stylesPath = System.IO.Path.Combine(_rootPath, Defaults.StylesDirectoryName);
            _modelDataFilePath = System.IO.Path.Combine(_rootPath, Defaults.ElderlyInfirmDatabaseFileName);
        }
        #endregion


        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so setters can call
        /// OnPropertyChanged() with no argument.
        /// </summary>
        protected virtual void OnPropertyChanged(
            [CallerMemberName] string propertyName = null)
        {

            PropertyChanged?.Invoke(
                this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
