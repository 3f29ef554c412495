namespace CancelPlugin.App.Wpf.Resource.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Этот класс был автоматически создан пакетом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ExceptionMessage {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ExceptionMessage() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CancelPlugin.App.Wpf.Resource.Localization.ExceptionMessage", typeof(ExceptionMessage).Assembly);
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
        
        public static string Accept {
            get {
                return ResourceManager.GetString("Accept", resourceCulture);
            }
        }
        
        public static string AcceptAnimationText {
            get {
                return ResourceManager.GetString("AcceptAnimationText", resourceCulture);
            }
        }
        
        public static string AcceptButton {
            get {
                return ResourceManager.GetString("AcceptButton", resourceCulture);
            }
        }
        
        public static string ButtonText {
            get {
                return ResourceManager.GetString("ButtonText", resourceCulture);
            }
        }
        
        public static string CancelAnimationText {
            get {
                return ResourceManager.GetString("CancelAnimationText", resourceCulture);
            }
        }
        
        public static string CancelButton {
            get {
                return ResourceManager.GetString("CancelButton", resourceCulture);
            }
        }
        
        public static string CauseNoDish {
            get {
                return ResourceManager.GetString("CauseNoDish", resourceCulture);
            }
        }
        
        public static string ChooseMissingItems {
            get {
                return ResourceManager.GetString("ChooseMissingItems", resourceCulture);
            }
        }
        
        public static string Collapse {
            get {
                return ResourceManager.GetString("Collapse", resourceCulture);
            }
        }
        
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string DayAfterTomorrow {
            get {
                return ResourceManager.GetString("DayAfterTomorrow", resourceCulture);
            }
        }
        
        public static string DeleteData {
            get {
                return ResourceManager.GetString("DeleteData", resourceCulture);
            }
        }
        
        public static string Delivery {
            get {
                return ResourceManager.GetString("Delivery", resourceCulture);
            }
        }
        
        public static string DeliveryClub {
            get {
                return ResourceManager.GetString("DeliveryClub", resourceCulture);
            }
        }
        
        public static string GetPluginSetting {
            get {
                return ResourceManager.GetString("GetPluginSetting", resourceCulture);
            }
        }
        
        public static string InformationQrCode {
            get {
                return ResourceManager.GetString("InformationQrCode", resourceCulture);
            }
        }
        
        public static string IsEnableSoundNotification {
            get {
                return ResourceManager.GetString("IsEnableSoundNotification", resourceCulture);
            }
        }
        
        public static string KeyboardTitleDelivery {
            get {
                return ResourceManager.GetString("KeyboardTitleDelivery", resourceCulture);
            }
        }
        
        public static string KeyboardTitleOther {
            get {
                return ResourceManager.GetString("KeyboardTitleOther", resourceCulture);
            }
        }
        
        public static string KeyboardTitleOwn {
            get {
                return ResourceManager.GetString("KeyboardTitleOwn", resourceCulture);
            }
        }
        
        public static string KeyboardTitleYandex {
            get {
                return ResourceManager.GetString("KeyboardTitleYandex", resourceCulture);
            }
        }
        
        public static string LinkQrCode {
            get {
                return ResourceManager.GetString("LinkQrCode", resourceCulture);
            }
        }
        
        public static string MinutesToChangeStatus {
            get {
                return ResourceManager.GetString("MinutesToChangeStatus", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string NoSettingCauseInstruction {
            get {
                return ResourceManager.GetString("NoSettingCauseInstruction", resourceCulture);
            }
        }
        
        public static string NoSettingCauseText {
            get {
                return ResourceManager.GetString("NoSettingCauseText", resourceCulture);
            }
        }
        
        public static string NotNewOrders {
            get {
                return ResourceManager.GetString("NotNewOrders", resourceCulture);
            }
        }
        
        public static string NotPaid {
            get {
                return ResourceManager.GetString("NotPaid", resourceCulture);
            }
        }
        
        public static string NotSettingCause {
            get {
                return ResourceManager.GetString("NotSettingCause", resourceCulture);
            }
        }
        
        public static string OtherDelivery {
            get {
                return ResourceManager.GetString("OtherDelivery", resourceCulture);
            }
        }
        
        public static string OwnDelivery {
            get {
                return ResourceManager.GetString("OwnDelivery", resourceCulture);
            }
        }
        
        public static string Paid {
            get {
                return ResourceManager.GetString("Paid", resourceCulture);
            }
        }
        
        public static string Preorder {
            get {
                return ResourceManager.GetString("Preorder", resourceCulture);
            }
        }
        
        public static string ReasonForRefusal {
            get {
                return ResourceManager.GetString("ReasonForRefusal", resourceCulture);
            }
        }
        
        public static string SelectReason {
            get {
                return ResourceManager.GetString("SelectReason", resourceCulture);
            }
        }
        
        public static string ShowAll {
            get {
                return ResourceManager.GetString("ShowAll", resourceCulture);
            }
        }
        
        public static string StepTimeTransferDelivery {
            get {
                return ResourceManager.GetString("StepTimeTransferDelivery", resourceCulture);
            }
        }
        
        public static string StepTimeTransferPreorder {
            get {
                return ResourceManager.GetString("StepTimeTransferPreorder", resourceCulture);
            }
        }
        
        public static string TimeTransfer {
            get {
                return ResourceManager.GetString("TimeTransfer", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string Tomorrow {
            get {
                return ResourceManager.GetString("Tomorrow", resourceCulture);
            }
        }
        
        public static string YandexDelivery {
            get {
                return ResourceManager.GetString("YandexDelivery", resourceCulture);
            }
        }
    }
}
