/*
 * Keeps the editor, manager and label printer settings in static properties of UserSettings, each
 * backed by its own JSON file in the application data folder. A Load method replaces its property
 * with a newly read object, so references taken earlier keep the old values, and until it is
 * called the property holds defaults. Enums are written as names, with indented output.
 * ManagerSettings saves itself through Write, which creates the folder first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GrapeSystems.Core.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Quadetix.LayoutUtilities.Common.Exports;

namespace Quadetix.LayoutUtilities.Common
{
    public class EditorSettings
    {
        public UnitType EditingUnit { get; set; } = UnitType.Millimeter;
        public string InitialDirectory { get; set; } = string.Empty;
        public bool IsLabelPrinter { get; set; }
        public List<string> RecentFiles { get; set; } = new List<string>();
    }

    public class ManagerSettings
    {
        public static readonly int BookmarkPathsMaximum = 20;

        /// <summary>
        /// Display name to folder path.
        /// </summary>
        public Dictionary<string, string> BookmarkPaths { get; set; } = new Dictionary<string, string>();
        public Rectangle WindowBounds { get; set; }
        public int SplitterDistance1 { get; set; }
        public int SplitterDistance2 { get; set; }
        public int SplitterDistance3 { get; set; }
        public int SplitterDistance4 { get; set; }
        public int SplitterDistance5 { get; set; }
        public bool ToolbarVisible { get; set; } = true;
        public bool StatusBarVisible { get; set; } = true;
        public FormWindowState WindowState { get; set; }

        public void Save()
        {
            UserSettings.Write(UserSettings.ManagerFile, this);
        }
    }

    public class LabelSettings
    {
        public LabelMergeSettings MergeSettings { get; set; } = new LabelMergeSettings();
        public LabelCommandSettings CommandSettings { get; set; } = new LabelCommandSettings();
    }

    /// <summary>
    /// The user's settings, kept as JSON files in %AppData%\QUADETIX\Layout Utilities. A missing
    /// file gives the defaults.
    /// </summary>
    public static class UserSettings
    {
        public static readonly string SettingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QUADETIX", "Layout Utilities");
        public static string EditorFile { get { return Path.Combine(SettingsFolder, "EditorSettings.json"); } }
        public static string ManagerFile { get { return Path.Combine(SettingsFolder, "ManagerSettings.json"); } }
        public static string LabelFile { get { return Path.Combine(SettingsFolder, "LabelPrinterSettings.json"); } }

        private static readonly JsonSerializerSettings json = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() },
            Formatting = Formatting.Indented,
        };

        /// <summary>
        /// These defaults stay until the matching Load method is called.
        /// </summary>
        public static EditorSettings Editor { get; private set; } = new EditorSettings();
        public static ManagerSettings Manager { get; private set; } = new ManagerSettings();
        public static LabelSettings Label { get; private set; } = new LabelSettings();

        public static void LoadEditorSettings()
        {
            Editor = Read<EditorSettings>(EditorFile);
        }

        public static void LoadManagerSettings()
        {
            Manager = Read<ManagerSettings>(ManagerFile);
        }

        /// <summary>
        /// Reads path, or the default file when path is null. A relative CSV path is taken from the
        /// settings file's folder.
        /// </summary>
        public static void LoadLabelSettings(string path = null)
        {
            // A given path is made absolute against the current directory, so its folder is a full
            // path when the CSV path is combined with it below.
            path = string.IsNullOrEmpty(path) ? LabelFile : Path.GetFullPath(path);
            Label = Read<LabelSettings>(path);
            string csv = Label.MergeSettings.CsvFile;
            // Rooted and empty CSV paths are kept; "data.csv" in "C:\labels\a.json" becomes
            // "C:\labels\data.csv".
            if (!string.IsNullOrEmpty(csv) && !Path.IsPathRooted(csv))
            {
                Label.MergeSettings.CsvFile = Path.Combine(Path.GetDirectoryName(path), csv);
            }
        }

        private static T Read<T>(string path) where T : new()
        {
            // A missing file and a file holding JSON null both give defaults; malformed JSON is
            // not caught here and throws to the caller.
            if (!File.Exists(path))
            {
                return new T();
            }
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path), json) ?? new T();
        }

        internal static void Write(string path, object value)
        {
            // Creating the folder first lets the first save succeed; the whole file is then
            // overwritten.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(value, json));
        }
    }
}
