using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Nokia.CareSuite.PlugIns.Troubleshooting.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Nokia.CareSuite.PlugIns.Troubleshooting.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap Busy
        {
            get
            {
                object obj = ResourceManager.GetObject("Busy", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string DeletedFilesText
        {
            get { return ResourceManager.GetString("DeletedFilesText", resourceCulture); }
        }

        internal static string NoFilesDeletedText
        {
            get { return ResourceManager.GetString("NoFilesDeletedText", resourceCulture); }
        }
    }
}
