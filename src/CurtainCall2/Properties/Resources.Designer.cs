namespace CurtainCall2.Properties
{
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager CachedResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new System.Resources.ResourceManager("CurtainCall2.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string toolhelpthrow
        {
            get { return CachedResourceManager.GetString("toolhelpthrow", resourceCulture); }
        }

        internal static string createtoolhelpthrow
        {
            get { return CachedResourceManager.GetString("createtoolhelpthrow", resourceCulture); }
        }

        internal static string openprocessthrow
        {
            get { return CachedResourceManager.GetString("openprocessthrow", resourceCulture); }
        }

        internal static string terminateprocessthrow
        {
            get { return CachedResourceManager.GetString("terminateprocessthrow", resourceCulture); }
        }
    }
}
