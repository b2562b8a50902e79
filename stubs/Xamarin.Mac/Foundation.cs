// Plain stand-in for the Foundation members of Xamarin.Mac that the macOS head calls. The main
// bundle is the program's folder: Info.plist beside the program, resources under Resources/.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Foundation
{
    public class NSObject
    {
    }

    public class NSString : NSObject
    {
        readonly string _value;

        public NSString(string value)
        {
            _value = value;
        }

        public override string ToString() => _value;
    }

    public class NSNotification : NSObject
    {
    }

    /// <summary>
    /// The application's bundle.
    /// </summary>
    public class NSBundle : NSObject
    {
        public static NSBundle MainBundle { get; } = new NSBundle();

        /// <summary>
        /// The string value of the key in Info.plist, or null when the key is absent.
        /// </summary>
        public NSObject ObjectForInfoDictionary(string key)
        {
            var keyElement = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Info.plist"))
                .Descendants("key").FirstOrDefault(element => element.Value == key);
            return keyElement == null ? null : new NSString(((XElement)keyElement.NextNode).Value);
        }

        /// <summary>
        /// The path of the bundle resource of that name and type, or null when there is none.
        /// </summary>
        public string PathForResource(string name, string ofType)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Resources", name + "." + ofType);
            return File.Exists(path) ? path : null;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute(string selector)
        {
        }
    }

    public class ActionAttribute : ExportAttribute
    {
        public ActionAttribute(string selector) : base(selector)
        {
        }
    }
}
