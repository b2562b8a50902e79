/*
 * A view controller registered with the Objective-C runtime. Its members only forward to
 * NSViewController, and the handle constructor lets native code create it.
 */
using System;
using AppKit;
using Foundation;

namespace ElderlyInfirmRota.MacOS
{
	[Register("ViewController")]
	public class ViewController : NSViewController
	{
		public ViewController (nint handle)  : base(handle)
		{
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
		}
		public override NSObject RepresentedObject {
			get {
				return base.RepresentedObject;
			}
			set {
				base.RepresentedObject = value;
			}
		}

        private void ReleaseDesignerOutlets()
		{
		}
	}
}
