/*
 * Printer command settings for label output, held as plain settable properties, with an enum for
 * each printer option; most of these enums have only None, which leaves the printer's own setting.
 * Quantity starts at one and the other numbers at zero. UserSettings reads them from JSON that
 * names enum members, so renaming a member stops saved values from reading back.
 */
namespace Quadetix.LayoutUtilities.Common.Exports
{
    public enum MeasurementUnit { Inch, Metric }
    public enum LabelSensor { None, Continuous }
    public enum PrintMethod { None }
    public enum SensorLocation { None }
    public enum MediaHandling { None }
    public enum SpeedSetting { None }
    public enum PrintDarkness { None }
    public enum DoubleHeat { None }

    /// <summary>
    /// Printer settings sent before the label design; a None value leaves the printer's own.
    /// </summary>
    public class LabelCommandSettings
    {
        public MeasurementUnit MeasurementUnit { get; set; }
        public LabelSensor LabelSensor { get; set; }
        public PrintMethod PrintMethod { get; set; }
        public SensorLocation SensorLocation { get; set; }
        public bool IsPrintMedia { get; set; }
        public MediaHandling MediaHandling { get; set; }
        public int StartOffset { get; set; }
        public int StopOffset { get; set; }
        public SpeedSetting PrintSpeed { get; set; }
        public SpeedSetting SlewSpeed { get; set; }
        public SpeedSetting FeedSpeed { get; set; }
        public SpeedSetting BackupSpeed { get; set; }
        public bool IsPrintOffset { get; set; }
        public int HorizontalOffset { get; set; }
        public int VerticalOffset { get; set; }
        public PrintDarkness PrintDarkness { get; set; }
        public DoubleHeat DoubleHeat { get; set; }
        public int Quantity { get; set; } = 1;
    }
}
