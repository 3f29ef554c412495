using System;

namespace CancelPlugin.App.Wpf.Model
{
    /// <summary> Причина отмены доставки; виртуальная причина берёт Id у причины удаления данных. </summary>
    public class DeliveryCancelCauseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsVisible { get; set; }
        public bool IsVirtual { get; set; }
    }
}
