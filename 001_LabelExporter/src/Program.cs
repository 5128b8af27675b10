/*
 * Runs the tool end to end and keeps its log only for failed runs. Main sends console output to a
 * UTF-8 file in the temp folder, runs Sub, and deletes that file when the result is non-negative.
 * Sub parses the arguments and builds a label command from the input file. It renders the command
 * into a memory stream, then saves those bytes to a file or sends them to a printer spool.
 */
using System;
using System.Text;
using System.IO;

namespace LabelExporter
{
    class Program
    {
        /// <summary>
        /// The executable's file name without folder or extension, used in the log file name and
        /// the usage line.
        /// </summary>
        public static string AppName
        {
            get
            {
                string longAppName = System.Reflection.Assembly.GetExecutingAssembly().Location;
                return Path.GetFileNameWithoutExtension(longAppName);
            }
        }

        public static string AppDirName
        {
            get
            {
                string longAppName = System.Reflection.Assembly.GetExecutingAssembly().Location;
                return Path.GetDirectoryName(longAppName);
            }
        }

        /// <summary>
        /// Return codes: 0 for success, -1 when Sub stops on bad input or a failed build, and -2
        /// when an exception escaped.
        /// </summary>
        static int Main(string[] args)
        {
            int ret = -2;
            // The log name is the app name plus a yyyyMMdd_HHmmss timestamp. Two runs in the same
            // second therefore share one name, and the later run overwrites the earlier file.
            string tempLogFile = Path.Combine(Path.GetTempPath(), string.Format("{0}_{1}.log", Program.AppName, DateTime.Now.ToString("yyyyMMdd_HHmmss")));
            try
            {
                using (StreamWriter writer = new StreamWriter(tempLogFile, false, Encoding.UTF8))
                {
                    // Flushes after every write, so the log already holds all earlier output if
                    // the process fails partway.
                    writer.AutoFlush = true;
                    using (TextWriter syncWriter = TextWriter.Synchronized(writer))
                    {
                        Console.SetOut(syncWriter);
                        try
                        {
                            ret = Sub(args);
                        }
                        catch (Exception E)
                        {
                            WriteLog(E);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                // Catches failures outside Sub, such as opening the log file. ret keeps -2, so the
                // file, if it was created, is not deleted.
                WriteLog(E);
            }
            finally
            {
                if (ret >= 0)
                    File.Delete(tempLogFile);
            }
            return ret;
        }

        private static int Sub(string[] args)
        {
            // パラメータ取得
            Param param = Param.Create(args);
            if (param == null)
                return -1;

            // 発行用コマンド生成
            LabelCommand command = LayoutFile.MakeLabelCommand(param);
            if (command == null)
                return -1;

            // 発行用メモリストリーム生成
            using (MemoryStream memoryStream = command.MakeMemoryStream())
            {
                if (memoryStream == null)
                    return -1;

                // GetBuffer returns the whole internal array, which can be longer than the data.
                // The byte count therefore comes from Length.
                memoryStream.Position = 0;
                byte[] buffer = memoryStream.GetBuffer();
                int length = (int)memoryStream.Length;

                // Only SaveFile writes a file. TestPrint and RegistPrinter both send the bytes to
                // the printer named by the command.
                switch (param.Type)
                {
                    case ProcType.SaveFile:
                        // FileMode.Create replaces any existing file at that path.
                        using (FileStream fs = new FileStream(param.OutFile, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            fs.Write(buffer, 0, length);
                            fs.Flush();
                        }
                        break;
                    default:
                        // プリンタ出力
                        Quadetix.LayoutUtilities.Common.Printing.Win32spool.SendPrinter(command.PrinterName, buffer, 0, length);
                        break;
                }
            }

            return 0;
        }

        /// <summary>
        /// Writes a hex dump with 16 bytes per line, each byte as two uppercase hex digits. For
        /// example, 20 bytes give one line of 16 and one of 4; length must not exceed data.Length.
        /// </summary>
        public static void WriteLog(byte[] data, int length)
        {
            StringBuilder log = new StringBuilder();
            for (int i = 0; i < length; ++i)
            {
                if (i % 16 == 0)
                {
                    if (log.Length > 0)
                        Console.WriteLine(log.ToString());
                    log.Clear();
                }
                log.AppendFormat("{0:X2} ", data[i]);
            }
            if (log.Length > 0)
                Console.WriteLine(log.ToString());
        }

        /// <summary>
        /// Writes the exception message and stack trace to the current console output, which Main
        /// points at the log file.
        /// </summary>
        public static void WriteLog(Exception E)
        {
            Console.WriteLine(E.Message);
            Console.WriteLine(E.StackTrace);
        }

    }
}
