namespace Valratra.Meldavo.CRM.Compliance.Resources {
    /// <summary>
    ///   Strongly-typed and parameterized string resources, useful for globalization.
    /// </summary>
    // StronglyTypedResourceBuilder created this class using the Microsoft.VisualStudio.Strong_Typing.StronglyTypedResourceBuilder
    // framework (version 17.0.0.0).  To add or remove a member, edit your .ResX file then rerun StronglyTypedResourceBuilder
    // (with the /str option) or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Transfer {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Transfer() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Valratra.Meldavo.CRM.Compliance.Resources.Transfer", typeof(Transfer).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string BackButton {
            get {
                return ResourceManager.GetString("BackButton", resourceCulture);
            }
        }
        
        public static string PageTitle {
            get {
                return ResourceManager.GetString("PageTitle", resourceCulture);
            }
        }
        
        public static string RecordNotFound {
            get {
                return ResourceManager.GetString("RecordNotFound", resourceCulture);
            }
        }
        
        public static string SearchAgencyName {
            get {
                return ResourceManager.GetString("SearchAgencyName", resourceCulture);
            }
        }
        
        public static string ToastErrorDescription {
            get {
                return ResourceManager.GetString("ToastErrorDescription", resourceCulture);
            }
        }
        
        public static string ToastErrorTitle {
            get {
                return ResourceManager.GetString("ToastErrorTitle", resourceCulture);
            }
        }
        
        public static string VerifyButton {
            get {
                return ResourceManager.GetString("VerifyButton", resourceCulture);
            }
        }
    }
}
