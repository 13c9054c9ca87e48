namespace SimplePacking.Presenter.Editor {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SimplePacking.Presenter.Editor.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} (действителен до {1:d}).
        /// </summary>
        internal static string CertificateDisplayName {
            get {
                return ResourceManager.GetString("CertificateDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не заданы логин и пароль для сервера лицензий. Укажите их в настройках программы..
        /// </summary>
        internal static string Error_CredsNotFoundError {
            get {
                return ResourceManager.GetString("Error.CredsNotFoundError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка.
        /// </summary>
        internal static string Error_ErrorSeverityError {
            get {
                return ResourceManager.GetString("Error.ErrorSeverityError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервер лицензий недоступен..
        /// </summary>
        internal static string Error_LicenseServerUnavailableError {
            get {
                return ResourceManager.GetString("Error.LicenseServerUnavailableError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство не зарегистрировано в лицензии..
        /// </summary>
        internal static string Error_NoDevicesAreRegisteredError {
            get {
                return ResourceManager.GetString("Error.NoDevicesAreRegisteredError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Срок действия вашей лицензии истек..
        /// </summary>
        internal static string Error_SubscriptionExpiredError {
            get {
                return ResourceManager.GetString("Error.SubscriptionExpiredError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверный логин или пароль для сервера лицензий..
        /// </summary>
        internal static string Error_UnathorizedError {
            get {
                return ResourceManager.GetString("Error.UnathorizedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неожиданная ошибка..
        /// </summary>
        internal static string Error_UnexpectedError {
            get {
                return ResourceManager.GetString("Error.UnexpectedError", resourceCulture);
            }
        }
    }
}
