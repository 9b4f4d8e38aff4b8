namespace LimeLight.Properties {
    
    
    /// <summary>
    /// Strongly typed access to the program's string resources, the resource set
    /// "LimeLight.Properties.Resources" embedded in the program. Each property returns the string
    /// of its name for the current UI culture (or the culture set through Culture).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LimeLight.Properties.Resources", typeof(Resources).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ResizerOptions_jrb_Text_Format {
            get {
                return ResourceManager.GetString("ResizerOptions_jrb_Text_Format", resourceCulture);
            }
        }
        
        internal static string function_data_format {
            get {
                return ResourceManager.GetString("function_data_format", resourceCulture);
            }
        }
        
        internal static string function_default_path {
            get {
                return ResourceManager.GetString("function_default_path", resourceCulture);
            }
        }
        
        internal static string function_export_ext {
            get {
                return ResourceManager.GetString("function_export_ext", resourceCulture);
            }
        }
        
        internal static string function_file_name {
            get {
                return ResourceManager.GetString("function_file_name", resourceCulture);
            }
        }
        
        internal static string function_logger_header {
            get {
                return ResourceManager.GetString("function_logger_header", resourceCulture);
            }
        }
        
        internal static string function_logger_seperator {
            get {
                return ResourceManager.GetString("function_logger_seperator", resourceCulture);
            }
        }
        
        internal static string function_newline {
            get {
                return ResourceManager.GetString("function_newline", resourceCulture);
            }
        }
        
        internal static string function_save_logger {
            get {
                return ResourceManager.GetString("function_save_logger", resourceCulture);
            }
        }
        
        internal static string function_start_logger {
            get {
                return ResourceManager.GetString("function_start_logger", resourceCulture);
            }
        }
        
        internal static string h_intStringHexOX {
            get {
                return ResourceManager.GetString("h_intStringHexOX", resourceCulture);
            }
        }
        
        internal static string h_intToHex {
            get {
                return ResourceManager.GetString("h_intToHex", resourceCulture);
            }
        }
        
        internal static string task_start {
            get {
                return ResourceManager.GetString("task_start", resourceCulture);
            }
        }
        
        internal static string task_start_address {
            get {
                return ResourceManager.GetString("task_start_address", resourceCulture);
            }
        }
        
        internal static string task_stop {
            get {
                return ResourceManager.GetString("task_stop", resourceCulture);
            }
        }
        
        internal static string task_stop_address {
            get {
                return ResourceManager.GetString("task_stop_address", resourceCulture);
            }
        }
        
        internal static string universe_default {
            get {
                return ResourceManager.GetString("universe_default", resourceCulture);
            }
        }
        
        internal static string universe_intf {
            get {
                return ResourceManager.GetString("universe_intf", resourceCulture);
            }
        }
        
        internal static string Display_EvenlySpaced {
            get {
                return ResourceManager.GetString("Display_EvenlySpaced", resourceCulture);
            }
        }
        
        internal static string Display_Individual {
            get {
                return ResourceManager.GetString("Display_Individual", resourceCulture);
            }
        }
        
        internal static string MainWindow_cs_202_48 {
            get {
                return ResourceManager.GetString("MainWindow_cs_202_48", resourceCulture);
            }
        }
    }
}
