namespace CancelPlugin.App.Wpf.Model
{
    /// <summary> Настройки плагина из config.json; значения по умолчанию действуют без файла. </summary>
    public class PluginSettingsDto
    {
        /// <summary> Minutes left at which an order turns pending. </summary>
        public int MinutesToChangeStatus { get; set; } = 5;

        /// <summary> Minutes after creation by which a delivery goes to the kitchen. </summary>
        public int StepTimeTransferDelivery { get; set; } = 15;

        /// <summary> Minutes before the delivery time by which a preorder goes to the kitchen. </summary>
        public int StepTimeTransferPreorder { get; set; } = 60;
    }
}
