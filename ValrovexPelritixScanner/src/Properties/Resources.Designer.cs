namespace Valrovex.Properties {
    /// <summary>
    /// The scanner program's images (Properties/Resources.resx).
    /// </summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Valrovex.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap recto {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("recto"))); }
        }

        internal static System.Drawing.Bitmap redwheel {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("redwheel"))); }
        }

        internal static System.Drawing.Bitmap verso {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("verso"))); }
        }
    }
}
