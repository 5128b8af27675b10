namespace Quadetix.LayoutUtilities.Common.Exports
{
    public enum PrintType
    {
        NoneType = 0,       // デザイン印刷
        SimpleType = 1,     // CSV変換印刷
        BatchType = 2,      // CSV一括印刷
    }

    public enum InputDevice
    {
        USC,
        SER,
        PAR,
        USB,
        ETH,
        LAN,
    }

    /// <summary>
    /// How the label program gets its merge data.
    /// </summary>
    public class LabelMergeSettings
    {
        public PrintType PrintType { get; set; }
        public string CsvFile { get; set; }
        public string Description { get; set; } = string.Empty;
        public InputDevice InputDevice { get; set; }
    }
}
