namespace TelbeLio.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TelbeLio.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string DDReport {
            get {
                return ResourceManager.GetString("DDReport", resourceCulture);
            }
        }
        
        public static string emailDDPayment {
            get {
                return ResourceManager.GetString("emailDDPayment", resourceCulture);
            }
        }
        
        public static string emailDDQuery {
            get {
                return ResourceManager.GetString("emailDDQuery", resourceCulture);
            }
        }
        
        public static string emailNoticeTypeQuery1 {
            get {
                return ResourceManager.GetString("emailNoticeTypeQuery1", resourceCulture);
            }
        }
        
        public static string emailNoticeTypeQuery2 {
            get {
                return ResourceManager.GetString("emailNoticeTypeQuery2", resourceCulture);
            }
        }
        
        public static string emailNoticeTypeSubject1 {
            get {
                return ResourceManager.GetString("emailNoticeTypeSubject1", resourceCulture);
            }
        }
        
        public static string emailNoticeTypeSubject2 {
            get {
                return ResourceManager.GetString("emailNoticeTypeSubject2", resourceCulture);
            }
        }
        
        public static string pain_008_001_02 {
            get {
                return ResourceManager.GetString("pain_008_001_02", resourceCulture);
            }
        }
        
        public static string Pay {
            get {
                return ResourceManager.GetString("Pay", resourceCulture);
            }
        }
    }
}
