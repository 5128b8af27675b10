/*
 * Turns the command-line switches into a validated Param object, or into null after printing one
 * console message. Create first reads every argument by prefix, then checks the values in a fixed
 * order: type, input file, output file, printer, frame and settings file. Only Create builds
 * instances, because the constructor is protected.
 */
using System;
using Quadetix.LayoutUtilities.Common.Printing;
using System.IO;

namespace LabelExporter
{
    /// <summary>
    /// Processing modes chosen by /type:. Create accepts only these three integer values.
    /// </summary>
    public enum ProcType
    {
        TestPrint = 0,
        RegistPrinter = 1,
        SaveFile = 2,
    }

    /// <summary>
    /// Holds the checked command-line settings. Create returns null rather than a partly checked
    /// object.
    /// </summary>
    public class Param
    {
        /// <summary>
        /// The help key must match an argument exactly. The others are matched as case-insensitive
        /// prefixes, and the text after the prefix becomes the value.
        /// </summary>
        public const string KEY_HELP = "/?";
        public const string KEY_TYPE = "/type:";
        public const string KEY_INFILE = "/in:";
        public const string KEY_PRINTER = "/printer:";
        public const string KEY_OUTFILE = "/out:";
        public const string KEY_FRAME = "/frame:";
        public const string KEY_SETTING = "/setting:";

        public ProcType Type { get; protected set; }
        public string InFile { get; protected set; }
        public string OutFile { get; protected set; }
        public string PrinterName { get; protected set; }
        /// <summary>
        /// Stays zero when /frame: is absent. The usage text says this means the first frame.
        /// </summary>
        public int FrameNo { get; protected set; }
        public string SettingFile { get; protected set; }

        /// <summary>
        /// Defaults that Create may overwrite: test print, frame zero, and null for every path and
        /// for the printer name.
        /// </summary>
        protected Param()
        {
            this.Type = ProcType.TestPrint;
            this.InFile = null;
            this.OutFile = null;
            this.PrinterName = null;
            this.FrameNo = 0;
            this.SettingFile = null;
        }

        /// <summary>
        /// Prints the command syntax, then one paragraph per switch. The paragraphs mark type and
        /// input file as required and give the default used when an optional switch is left out.
        /// </summary>
        private static void DumpUsage()
        {
            string cmdname = Program.AppName;
            string tagname_type = "処理タイプ";
            string tagname_infile = "CLFファイルパス";
            string tagname_outfile = "PRNファイル名";
            string tagname_printername = "プリンタ名";
            string tagname_frameno = "フレーム番号";
            string tagname_setting = "設定ファイルパス";
            Console.WriteLine("CTIZEN ラベルプリンタ向けエクスポートファイル生成ツール");
            Console.WriteLine();
            Console.WriteLine("{0} {1}({2}) {3}({4}) [{5}({6})] [{7}({8})] [{9}({10})] [{11}({12})]",
                cmdname,
                Param.KEY_TYPE,
                tagname_type,
                Param.KEY_INFILE,
                tagname_infile,
                Param.KEY_OUTFILE,
                tagname_outfile,
                Param.KEY_PRINTER,
                tagname_printername,
                Param.KEY_FRAME,
                tagname_frameno,
                Param.KEY_SETTING,
                tagname_setting);
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine("  {0}:       [必須] {0} (0=テスト印刷、1=プリンタ登録、2=ファイル出力) を指定します。", tagname_type);
            Console.WriteLine();
            Console.WriteLine("  {0}:  [必須] エクスポートする CLF ファイルのフルパスを指定します。", tagname_infile);
            Console.WriteLine();
            Console.WriteLine("  {0}:    エクスポート結果として出力する PRN ファイル名を指定します。", tagname_outfile);
            Console.WriteLine("                    テスト印刷(0)の場合は不要ですが、ファイル出力(2)の場合はフルパスが必要です。");
            Console.WriteLine();
            Console.WriteLine("  {0}:       エクスポート先の{0}を指定します。", tagname_printername);
            Console.WriteLine("                    指定がない場合は、CLF ファイル内で指定されたプリンタにエクスポートします。");
            Console.WriteLine();
            Console.WriteLine("  {0}:     エクスポートする CLF ファイル内のフレーム番号を指定します。", tagname_frameno);
            Console.WriteLine("                    指定がない場合は、先頭フレームをエクスポートします。");
            Console.WriteLine();
            Console.WriteLine("  {0}: エクスポート時の設定情報を格納した設定ファイルのフルパスを指定します。", tagname_setting);
            Console.WriteLine("                    指定がない場合は、既定の設定ファイル(*)を使用します。");
            Console.WriteLine("                    (*)%AppData%\\QUADETIX\\Layout Utilities\\LabelPrinterSettings.json");
            Console.WriteLine();
        }

        /// <summary>
        /// Returns null both for help and for every failed check.
        /// </summary>
        public static Param Create(string[] args)
        {
            Param param = new Param();

            // 単純にパラメータを取得します。複数パラメータのチェックなどは後で行います。
            string strType = null;
            string strFrameNo = null;

            // A switch given twice keeps its last value. An argument that matches no prefix is
            // ignored without a message.
            foreach (string arg in args)
            {
                // Echoes each argument. Under Program.Main this output goes into the log file.
                Console.WriteLine(arg);

                // Help ends parsing at once and prints the usage text, whatever other switches
                // were given.
                if (arg == KEY_HELP)
                {
                    DumpUsage();
                    return null;
                }
                else if (arg.StartsWith(KEY_TYPE, StringComparison.OrdinalIgnoreCase))
                {
                    strType = arg.Substring(KEY_TYPE.Length);
                }
                else if (arg.StartsWith(KEY_INFILE, StringComparison.OrdinalIgnoreCase))
                {
                    param.InFile = arg.Substring(KEY_INFILE.Length);
                }
                else if (arg.StartsWith(KEY_OUTFILE, StringComparison.OrdinalIgnoreCase))
                {
                    param.OutFile = arg.Substring(KEY_OUTFILE.Length);
                }
                else if (arg.StartsWith(KEY_PRINTER, StringComparison.OrdinalIgnoreCase))
                {
                    param.PrinterName = arg.Substring(KEY_PRINTER.Length);
                }
                else if (arg.StartsWith(KEY_FRAME, StringComparison.OrdinalIgnoreCase))
                {
                    strFrameNo = arg.Substring(KEY_FRAME.Length);
                }
                else if (arg.StartsWith(KEY_SETTING, StringComparison.OrdinalIgnoreCase))
                {
                    param.SettingFile = arg.Substring(KEY_SETTING.Length);
                }
            }

            int tmp;
            // The type must be present, must be an integer and must be a defined ProcType. For
            // example, "/type:2" gives SaveFile, "/type:x" fails TryParse, and "/type:5" parses
            // but fails IsDefined.
            if (string.IsNullOrEmpty(strType))
            {
                Console.WriteLine("パラメータ {0} が指定されていません。", Param.KEY_TYPE);
                return null;
            }
            if (!int.TryParse(strType, out tmp))
            {
                Console.WriteLine("パラメータ {0}{1} の指定が整数ではありません。", Param.KEY_TYPE, strType);
                return null;
            }
            if (!Enum.IsDefined(typeof(ProcType), tmp))
            {
                Console.WriteLine("パラメータ {0}{1} の指定が間違っています。", Param.KEY_TYPE, strType);
                return null;
            }
            param.Type = (ProcType)tmp;

            // The input file must be given, and it must exist when this check runs.
            if (string.IsNullOrEmpty(param.InFile))
            {
                Console.WriteLine("パラメータ {0} が指定されていません。", Param.KEY_INFILE);
                return null;
            }
            if (!File.Exists(param.InFile))
            {
                Console.WriteLine("パラメータ {0}{1} で指定されたファイルが見つかりません。", Param.KEY_INFILE, param.InFile);
                return null;
            }

            // Only a test print may leave out the output name, and it then gets TEST.PRN. Printer
            // registration and file output must supply one.
            if (string.IsNullOrEmpty(param.OutFile))
            {
                if (param.Type == ProcType.TestPrint)
                {
                    param.OutFile = "TEST.PRN";
                }
                else
                {
                    Console.WriteLine("パラメータ {0} が指定されていません。", Param.KEY_OUTFILE);
                    return null;
                }
            }

            // With no printer name the check is skipped, and the value stays null or empty. A
            // named printer must pass the printing library's printer check.
            if (!string.IsNullOrEmpty(param.PrinterName) && !PrintManager.IsQuadetixPrinter(param.PrinterName))
            {
                Console.WriteLine("パラメータ {0}{1} で指定されたプリンタは対象プリンタではありません。", Param.KEY_PRINTER, param.PrinterName);
                return null;
            }

            // The frame number is parsed only when given, and no range check is applied.
            if (!string.IsNullOrEmpty(strFrameNo))
            {
                if (!int.TryParse(strFrameNo, out tmp))
                {
                    Console.WriteLine("パラメータ {0}{1} の指定が整数ではありません。", Param.KEY_FRAME, strFrameNo);
                    return null;
                }
                param.FrameNo = tmp;
            }

            // A settings path is optional, but when it is given the file must exist.
            if (!string.IsNullOrEmpty(param.SettingFile) && !File.Exists(param.SettingFile))
            {
                Console.WriteLine("パラメータ {0}{1} で指定されたファイルが見つかりません。", Param.KEY_SETTING, param.SettingFile);
                return null;
            }

            return param;
        }

    }
}
