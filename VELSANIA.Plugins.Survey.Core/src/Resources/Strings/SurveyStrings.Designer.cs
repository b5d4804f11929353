namespace VELSANIA.Plugins.Survey.Core.Resources.Strings {
    using System.Reflection;
    
    
    /// <summary>
    ///   Strongly-typed and parameterized string resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SurveyStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SurveyStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VELSANIA.Plugins.Survey.Core.Resources.Strings.SurveyStrings", typeof(SurveyStrings).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string DashboardSurveyDetail_HeaderOnOff_Text {
            get {
                return ResourceManager.GetString("DashboardSurveyDetail_HeaderOnOff_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 60.
        /// </summary>
        public static string Survey_CachePeriod {
            get {
                return ResourceManager.GetString("Survey_CachePeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survey.
        /// </summary>
        public static string Survey_Plugin_DisplayName {
            get {
                return ResourceManager.GetString("Survey_Plugin_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survey could not be retrieved at this time. Please try again later.
        /// </summary>
        public static string Survey_UnableToConnect_Text {
            get {
                return ResourceManager.GetString("Survey_UnableToConnect_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string SurveyDetail_Error_TitleText {
            get {
                return ResourceManager.GetString("SurveyDetail_Error_TitleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incorrect range.
        /// </summary>
        public static string SurveyDetail_ErrorRangeEditText {
            get {
                return ResourceManager.GetString("SurveyDetail_ErrorRangeEditText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string SurveyDetail_Lbl_Name {
            get {
                return ResourceManager.GetString("SurveyDetail_Lbl_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string SurveyDetail_Lbl_Value {
            get {
                return ResourceManager.GetString("SurveyDetail_Lbl_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait....
        /// </summary>
        public static string SurveyDetail_PleaseWait {
            get {
                return ResourceManager.GetString("SurveyDetail_PleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show by Group.
        /// </summary>
        public static string SurveyDetail_RightMenu_Option_ShowGroup {
            get {
                return ResourceManager.GetString("SurveyDetail_RightMenu_Option_ShowGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading....
        /// </summary>
        public static string SurveyDetailView_ProgressText {
            get {
                return ResourceManager.GetString("SurveyDetailView_ProgressText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string SurveyEdit_Lbl_Edit {
            get {
                return ResourceManager.GetString("SurveyEdit_Lbl_Edit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string SurveySummary_Column_Location {
            get {
                return ResourceManager.GetString("SurveySummary_Column_Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait....
        /// </summary>
        public static string SurveySummary_PleaseWait {
            get {
                return ResourceManager.GetString("SurveySummary_PleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}.
        /// </summary>
        public static string SurveyView_PageTitle {
            get {
                return ResourceManager.GetString("SurveyView_PageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading....
        /// </summary>
        public static string SurveyView_ProgressText {
            get {
                return ResourceManager.GetString("SurveyView_ProgressText", resourceCulture);
            }
        }
    }
}
