/*
 * Turns a label design and the user's merge settings into the byte package a label printer loads.
 * The package holds a startup program in numbered BASIC-style lines, optional CSV data and a
 * CRC-keyed index of that data, all inside a 512-byte header followed by 16-byte-aligned file
 * images. CsvIndexing reads a CSV twice, once as raw bytes and once through TextFieldParser, and
 * finds each record's first field in the raw bytes to get the byte offset where its line starts.
 * LabelCommand keeps the files in Commands: MakeMemoryStream first adds the CSV and index, then
 * replaces the BAS entry with a generated program that embeds the original BAS lines, and finally
 * packs everything. Template files, drive letters, names and descriptions come from application
 * settings, and merge options come from UserSettings.Label.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using Quadetix.LayoutUtilities.Common.Exports;
using Quadetix.LayoutUtilities.Common;
using Microsoft.VisualBasic.FileIO;
using AppRes = Quadetix.LayoutUtilities.Common.Properties.Settings;

namespace LabelExporter
{

    /// <summary>
    /// Builds a sorted lookup in which each line is the CRC-32 of one CSV record's first field, a
    /// comma, and the byte offset where that record's line starts in the file.
    /// </summary>
    public class CsvIndexing
    {

        /// <summary>
        /// Lookup table built on the first CalcCrc32 call and reused by every later call; it has
        /// one entry per byte value.
        /// </summary>
        private static uint[] crc32Table;

        /// <summary>
        /// CSVのインデックスストリームを生成します
        /// </summary>
        /// <param name="srcPath"></param>
        /// <returns></returns>
        public static MemoryStream MakeIndexStream(string srcPath)
        {
            List<string> lstText = new List<string>();
            // Fields are searched for in the raw bytes because TextFieldParser returns field text
            // but no byte offsets.
            byte[] readBuf = File.ReadAllBytes(srcPath);
            // With a UTF-8 byte order mark, searching starts at byte 3, so the first record's
            // offset skips the three mark bytes.
            bool isUtf8 = IsBOM(readBuf);
            DebugWriteLine(srcPath + " BOM: " + isUtf8);

            using (TextFieldParser parser = new TextFieldParser(srcPath))
            {
                parser.Delimiters = new string[] { "," };

                int dataIndex = 0;
                // seekIndex is where the data begins (0, or 3 after a BOM); searchIndex is where
                // the next first-field search starts, and it moves past each record in turn.
                int seekIndex = 0;
                if (isUtf8) seekIndex = 3;
                int searchIndex = seekIndex;

                while (!parser.EndOfData)
                {
                    string[] fields = parser.ReadFields();

                    // The key is hashed and searched as UTF-8 bytes, so an offset is found only
                    // where the file stores this text as exactly those bytes.
                    byte[] searchCnt = Encoding.UTF8.GetBytes(fields[0]);
                    string crc32 = CalcCrc32(searchCnt);
                    // Takes the first occurrence at or after searchIndex, so an equal value in an
                    // earlier record is not matched again.
                    dataIndex = IndexOf(readBuf, searchCnt, searchIndex);
                    // Backs up to the nearest LF at or before the key; the line starts one byte
                    // after it. Example: in "A,1\nB,2\n" the key "B" is at 4 and the LF at 3, so
                    // the offset is 4. For a quoted "B" the key is at 5 and the offset is still 4,
                    // which includes the quote.
                    int indexNo = LastIndexOf(readBuf, new byte[] { (byte)0x0a }, dataIndex);
                    if (indexNo >= 0)
                    {
                        indexNo++;
                    }
                    else
                    {
                        // With no LF before the key, the first record's line starts at seekIndex,
                        // which also covers a leading quote; a later record falls back to the key
                        // position itself.
                        if (searchIndex == seekIndex)
                        {
                            indexNo = seekIndex;
                        }
                        else
                        {
                            indexNo = dataIndex;
                        }
                    }

                    // Moves past the first field to its comma, then past each further field and
                    // one separator byte, so the next search starts after this record. A record of
                    // one field has no comma of its own, so the search goes on from its end.
                    searchIndex = (fields.Length > 1) ? IndexOf(readBuf, new byte[] { (byte)0x2c }, (dataIndex + searchCnt.Length)) : (dataIndex + searchCnt.Length);
                    // Each later field is found after the previous one and skipped with one more
                    // byte for its separator. For "A,,C\n" the comma search gives 1, the empty
                    // field moves the position to 2, "C" is found at 3, and the next search starts
                    // at 5, just past the LF.
                    for (int i = 1; i < fields.Length; i++)
                    {
                        searchCnt = Encoding.UTF8.GetBytes(fields[i]);
                        searchIndex = IndexOf(readBuf, searchCnt, searchIndex) + searchCnt.Length + 1;
                    }

                    // The offset is zero-padded to ten digits so that lines sharing a CRC sort by
                    // offset.
                    lstText.Add(crc32 + "," + indexNo.ToString("D10"));
                    DebugWriteLine("CSV Index: " + indexNo.ToString("D10") + " (0x" + dataIndex.ToString("x08") + ")\t fields[0]: [" + fields[0] + "]\tcrc32: " + crc32 + "\tLine: " + lstText.Count);
                }

                // Default string sort. Both parts have fixed width, so lines are ordered by CRC
                // text and lines with the same CRC stay adjacent, in offset order.
                lstText.Sort();

                MemoryStream ms = new MemoryStream();
                // Writes without a BOM into the returned stream. The writer is flushed but not
                // disposed, because disposing it would close the MemoryStream.
                StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false));
                foreach (string text in lstText)
                {
                    sw.WriteLine(text);
                }
                sw.Flush();

                // The position is left at the end of the data; callers must rewind or use ToArray,
                // as MakeIdxCommand does.
                return ms;
            }
        }

        private byte[] ReadAllBytes(string srcPath)
        {
            byte[] result = null;
            // Opens with FileShare.ReadWrite, so a file that another process holds open for
            // writing can still be read. The whole length is requested in one Read.
            using (FileStream fs = new FileStream(srcPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                result = new byte[fs.Length];
                fs.Read(result, 0, result.Length);
            }
            return result;
        }

        private static bool IsBOM(byte[] src)
        {
            // Checks for the three-byte UTF-8 byte order mark; arrays shorter than three bytes
            // return false.
            return src.Length >= 3 && src[0] == 0xef && src[1] == 0xbb && src[2] == 0xbf;
        }

        /// <summary>
        /// Naive byte search. Returns the first position &gt;= startIndex where key matches fully,
        /// or -1; an empty key, such as an empty field, matches at startIndex. A negative startIndex
        /// throws inside the try and also ends as -1.
        /// </summary>
        private static int IndexOf(byte[] src, byte[] key, int startIndex)
        {
            try
            {
                if (key.Length == 0)
                {
                    return startIndex;
                }
                int idx = 0;
                bool found = false;
                for (int i = startIndex; i < src.Length - key.Length + 1; i++)
                {
                    if (src[i] == key[0])
                    {
                        found = true;
                        for (int j = 0; j < key.Length; j++)
                        {
                            if (src[i + j] != key[j])
                            {
                                found = false;
                                break;
                            }
                        }
                        if (found)
                        {
                            idx = i;
                            break;
                        }
                    }
                }
                if (found)
                {
                    return idx;
                }
            }
            catch (Exception ex) {
                DebugWriteLine(ex.ToString());
            }
            return -1;
        }

        /// <summary>
        /// Mirror of IndexOf that scans backwards from startIndex down to 0 and returns the nearest
        /// match. A startIndex of -1 skips the loop and gives -1.
        /// </summary>
        private static int LastIndexOf(byte[] src, byte[] key, int startIndex)
        {
            try
            {
                int idx = 0;
                bool found = false;
                for (int i = startIndex; i >= 0; i--)
                {
                    if (src[i] == key[0])
                    {
                        found = true;
                        for (int j = 0; j < key.Length; j++)
                        {
                            if (src[i + j] != key[j])
                            {
                                found = false;
                                break;
                            }
                        }
                        if (found)
                        {
                            idx = i;
                            break;
                        }
                    }
                }
                if (found)
                {
                    return idx;
                }
            }
            catch (Exception ex) {
                DebugWriteLine(ex.ToString());
            }
            return -1;

        }

        /// <summary>
        /// テーブル生成
        /// </summary>
        /// <returns></returns>
        private static uint[] MakeCrc32Table()
        {
            // Byte-wise table for the reflected CRC-32 polynomial 0xEDB88320. Each entry is its
            // index shifted right eight times, XORed with the polynomial whenever the bit shifted
            // out is 1.
            uint[] result = new uint[256];

            for (uint i = 0; i < result.Length; i++)
            {
                uint c = i;
                for (int j = 0; j < 8; j++)
                {
                    c = ((c & 1) != 0) ? (0xEDB88320 ^ (c >> 1)) : (c >> 1);
                }
                result[i] = c;
            }

            return result;
        }

        /// <summary>
        /// CRC32算出
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        static string CalcCrc32(byte[] src)
        {
            // The table is built on the first call and kept in the static field for all later
            // calls.
            if (crc32Table == null)
            {
                crc32Table = MakeCrc32Table();
            }

            int len = src.Length;
            uint c0 = 0xffffffff;  // crc値格納用変数

            // テーブルを使用して、CRCの値を算出
            for (int i = 0; i < len; i++)
            {
                // Table step: the low byte of the running value XOR the input byte selects an
                // entry, which is XORed with the running value shifted right by one byte.
                c0 = crc32Table[(c0 ^ (src[i])) & 0xff] ^ (c0 >> 8);
            }
            // Final inversion. With the 0xFFFFFFFF start this is the common CRC-32: the bytes of
            // "123456789" give CBF43926, and empty input gives 00000000.
            c0 ^= 0xffffffff;

            // Eight zero-padded uppercase hex digits, so every index line has a key of the same
            // width.
            return string.Format("{0:X8}", c0);
        }

        /// <summary>
        /// The body is empty, so debug lines and the exceptions caught in IndexOf and LastIndexOf
        /// are discarded.
        /// </summary>
        private static void DebugWriteLine(string s)
        {
        }
    }

    /// <summary>
    /// RP04スクリプト マージコマンド
    /// </summary>
    public class LabelCommand
    {
        /// <summary>
        /// 印刷データの数だけの繰返し処理用に追加するスクリプト
        /// </summary>
        private const string MERGE_MARK = "@@";
        private const string MERGE_KEYWORD = "INPUT";
        private const string MERGE_NUMBER = "{0:00}";
        public static readonly string MERGE_FORMAT_DATA = string.Format("{0}{1}{2}{0}", MERGE_MARK, MERGE_KEYWORD, MERGE_NUMBER);

        /// <summary>
        /// ヘッダ構成 (512 byte)
        /// </summary>
        private const int HEADER_SIGNATURE      = 8;       //固定: "BCFPAC"       8Byte
        private const int HEADER_VERSION        = 8;       //固定: "0000001"      8Byte
        private const int HEADER_TOTAL_LENGTH   = 16;      //データ総量          16Byte
        private const int HEADER_COMMENT        = 128;      //テキスト            128Byte
        private const int HEADER_FORMAT         = 8;       //固定: "SAIMDAT"      8Byte
        private const int HEADER_NUMBER         = 24;      //ファイル数          24Byte
        private const int HEADER_FILE_TYPE      = 8;       //データ              8Byte
        private const int HEADER_FILE_OFFSET    = 8;       //データ              8Byte
        private const int HEADER_FILE_LENGTH    = 16;      //データ              16Byte
        private const int HEADER_FILE_NAME      = 32;      //データ              32Byte

        private const int FILE_INFO_OFFSET      = HEADER_SIGNATURE + HEADER_VERSION + HEADER_TOTAL_LENGTH + HEADER_COMMENT + HEADER_FORMAT + HEADER_NUMBER;   //192
        /// <summary>
        /// Each file entry is 8+8+16+32 = 64 bytes: type, offset, length and name.
        /// </summary>
        private const int FILE_INFO_SIZE        = HEADER_FILE_TYPE + HEADER_FILE_OFFSET + HEADER_FILE_LENGTH + HEADER_FILE_NAME;
        private const int FILE_INFO_NUMBER      = 5;     //固定: 5個
        /// <summary>
        /// 5 entries × 64 + 192 = 512, matching the header size; file data starts at this offset.
        /// </summary>
        private const int HEADER_ALL_SIZE       = FILE_INFO_NUMBER * FILE_INFO_SIZE + FILE_INFO_OFFSET;

        /// <summary>
        /// BAS内の固定値
        /// </summary>
        private const string FIX_SIGNATURE = "BCFPAC";
        /// <summary>
        /// These are written by WriteItem and zero-padded to their fields; for example, "BCFPAC" is
        /// six bytes followed by two zero bytes in its 8-byte slot.
        /// </summary>
        private const string FIX_VERSION = "0000001";
        private const string FIX_FORMAT = "SAIMDAT";

        /// <summary>
        /// BASファイル内のコマンドに置換えるための制御コードの一覧
        /// </summary>
        private static readonly Dictionary<byte, string> dicControls = new Dictionary<byte, string>()
        {
            { 0x1B, "ESC$" },
            { 0x02, "STX$" },
        };

        /// <summary>
        /// ユーザ設定画面で設定したパラメータ
        /// </summary>
        public Param Param { get; private set; }

        /// <summary>
        /// ターゲットで指定されたプリンター名
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// 印刷処理の繰り返し回数
        /// </summary>
        public uint MergeCount { get; set; }

        /// <summary>
        /// 印刷ジョブの生成に必要な情報
        /// Key: ファイル種別 (BAS, TBG, THM, PRV)
        /// Val: ファイルの中身 (byte[] ※エンコーディングしていないByte文字列)
        /// </summary>
        public Dictionary<FileType, byte[]> Commands { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="param"></param>
        public LabelCommand(Param param)
        {
            // Only stores the parameters. Commands, with a BAS entry, and MergeCount must be set
            // before MakeMemoryStream is called.
            this.Param = param;
        }

        #region Command文字列生成

        /// <summary>
        /// ファイルの種類
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetFileType(FileType type)
        {
            // IDX files are reported with the DBS type, both in the header entries and in the
            // program's file list.
            switch (type)
            {
                case FileType.IDX:
                    return FileType.DBS.ToString(); //DBSと括りは同じ
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// ファイル名 (拡張子付)
        /// </summary>
        /// <returns></returns>
        public string GetFileName(FileType type)
        {
            // The name is the output file's title plus an extension taken from the type, with DBS
            // using CSV. For an output file Sample.lbl, DBS gives Sample.CSV and IDX gives
            // Sample.IDX.
            string fileName = GetFileTitle() + ".";     //ファイル名. ←拡張子の「.」も含む
            switch (type)
            {
                case FileType.DBS:
                    fileName += "CSV";
                    break;
                default:
                    fileName += type.ToString();
                    break;
            }
            return fileName;
        }

        /// <summary>
        /// ラベルデザインのファイル名 (拡張子なし、FileTypeなし)
        /// </summary>
        /// <returns></returns>
        private string GetFileTitle()
        {
            // Drops the directory and the last extension, so every generated name follows
            // Param.OutFile.
            return Path.GetFileNameWithoutExtension(this.Param.OutFile);
        }

        /// <summary>
        ///ファイル説明文
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetFileDescription(FileType type)
        {
            // Descriptions come from application settings; BAS and any type not listed get an
            // empty string.
            string fileDescription = string.Empty;
            switch (type)
            {
                //click印刷用
                case FileType.TBG:
                    fileDescription = AppRes.Default.Label_FileDescription_TBG;
                    break;
                case FileType.THM:
                    fileDescription = AppRes.Default.Label_FileDescription_THM;
                    break;
                case FileType.PRV:
                    fileDescription = AppRes.Default.Label_FileDescription_PRV;
                    break;
                //CSV一括印刷用
                case FileType.DBS:
                    fileDescription = AppRes.Default.Label_FileDescription_DBS;
                    break;
                case FileType.IDX:
                    fileDescription = AppRes.Default.Label_FileDescription_IDX;
                    break;
                case FileType.BAS:
                    break;
            }
            return fileDescription;
        }

        /// <summary>
        /// ファイルの区分
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetFileId(FileType type)
        {
            // Ids come from application settings; BAS and any type not listed get an empty string.
            string fileIds = string.Empty;
            switch (type)
            {
                //click印刷用
                case FileType.TBG:
                    fileIds = AppRes.Default.Label_FileId_TBG;
                    break;
                case FileType.THM:
                    fileIds = AppRes.Default.Label_FileId_THM;
                    break;
                case FileType.PRV:
                    fileIds = AppRes.Default.Label_FileId_PRV;
                    break;
                //CSV一括印刷用
                case FileType.DBS:
                    fileIds = AppRes.Default.Label_FileId_DBS;
                    break;
                case FileType.IDX:
                    fileIds = AppRes.Default.Label_FileId_IDX;
                   break;
                case FileType.BAS:
                    break;
            }
            return fileIds;
        }
        /// <summary>
        /// ドライブ名
        /// </summary>
        /// <returns></returns>
        private string GetDriveLetter(PrintType type)
        {
            string drive = string.Empty;

            // Only BatchType reads the USB drive setting; every other print type, including
            // unlisted values, uses the Flush drive setting.
            switch (type)
            {
                //NoneType = 0,       // デザイン印刷
                case PrintType.NoneType:
                    drive = AppRes.Default.Label_DriveLetter_Flush;
                    break;
                //SimpleType = 1,     // CSV変換印刷
                case PrintType.SimpleType:
                    drive = AppRes.Default.Label_DriveLetter_Flush;
                    break;
                //BatchType = 2       // CSV一括印刷
                case PrintType.BatchType:
                    drive = AppRes.Default.Label_DriveLetter_USB;
                    break;
                default:
                    drive = AppRes.Default.Label_DriveLetter_Flush;
                    break;
            }
            return drive;
        }
        /// <summary>
        /// CSVファイル名
        /// </summary>
        /// <returns></returns>
        private string GetCsvFileName(PrintType type)
        {
            string fileName = string.Empty;

            // SimpleType points to the CSV uploaded under this design's own name, and BatchType to
            // a fixed name from settings. NoneType and any other value give an empty name.
            switch (type)
            {
                //SimpleType = 1,     // CSV変換印刷
                case PrintType.SimpleType:
                    fileName = GetFileName(FileType.DBS);
                    break;
                //BatchType = 2       // CSV一括印刷
                case PrintType.BatchType:
                    fileName = AppRes.Default.Label_Csv_FileName;
                    break;
                //NoneType = 0,       // デザイン印刷
                case PrintType.NoneType:
                    break;

            }
            return fileName;
        }

        #endregion

        #region Command文字列生成:MakeMemoryStream

        /// <summary>
        /// ファームウェアに渡すコマンド文字列を生成します
        /// </summary>
        /// <returns></returns>
        public MemoryStream MakeMemoryStream()
        {
            // TestPrint sends the BAS bytes unchanged. Every other type first rewrites Commands in
            // MakeStartupCommand and then has MakeConfigFile pack the result, so these two calls
            // must stay in this order.
            if (this.Param.Type == ProcType.TestPrint) return MakePrintCommand();
            MakeStartupCommand();
            return MakeConfigFile();
        }



        /// <summary>
        /// 印刷コマンド生成
        /// </summary>
        /// <returns></returns>
        private MemoryStream MakePrintCommand()
        {
            // The returned stream is positioned after the data.
            MemoryStream ms = new MemoryStream();
            //BASの中身を以下として指定
            byte[] buf = Commands[FileType.BAS];
            ms.Write(buf, 0, buf.Length);
            ms.Flush();
            return ms;
        }

        /// <summary>
        /// 起動ラベルのコンフィグファイル生成
        /// </summary>
        private void MakeStartupCommand()
        {
            // DBS and IDX are added before the program is built because MakeBasicFileNamePart
            // lists whatever Commands holds at that point. Dictionary.Add throws on a key that
            // already exists, so Commands must not hold DBS or IDX on entry when the print type is
            // SimpleType.
            using (MemoryStream csvMs = MakeCsvCommand())
            {
                if (csvMs != null)
                {
                    csvMs.Flush();
                    csvMs.Position = 0;
                    byte[] buffer = new byte[csvMs.Length];
                    csvMs.Read(buffer, 0, buffer.Length);
                    Commands.Add(FileType.DBS, buffer);
                }
            }

            using (MemoryStream idxMs = MakeIdxCommand())
            {
                if (idxMs != null)
                {
                    idxMs.Flush();
                    idxMs.Position = 0;
                    byte[] buffer = new byte[idxMs.Length];
                    idxMs.Read(buffer, 0, buffer.Length);
                    Commands.Add(FileType.IDX, buffer);
                }
            }


            // The wrapped program replaces the BAS entry last, because MakeBasicProgram still
            // reads the original design commands from that entry.
            using (MemoryStream basMs = MakeBasicCommand())
            {
                basMs.Flush();
                basMs.Position = 0;
                byte[] buffer = new byte[basMs.Length];
                basMs.Read(buffer, 0, buffer.Length);
                Commands[FileType.BAS] = buffer;
            }
        }

        private MemoryStream MakeCsvCommand()
        {
            // Only CSV conversion printing (SimpleType) uploads the CSV; any other type returns
            // null, and MakeStartupCommand skips the entry.
            LabelMergeSettings mergeSetting = UserSettings.Label.MergeSettings;

            if (mergeSetting.PrintType != PrintType.SimpleType) return null;

            MemoryStream ms = new MemoryStream();

            // Each upload block is the pre-template bytes, then STX ESC "dGU", the file name, CR,
            // the length as eight decimal digits, and the raw file bytes. A 1234-byte CSV gets the
            // length text 00001234.
            WriteTemplateCommand(ms, false);

            using (FileStream fs = new FileStream(mergeSetting.CsvFile, FileMode.Open, FileAccess.Read))
            {
                //BCIミニマル Ver2.08形式
                ms.WriteByte((byte)0x02);   //STX
                ms.WriteByte((byte)0x1b);   //ESC

                byte[] cd = GetAsciiCode("dGU");    //固定
                ms.Write(cd, 0, cd.Length);         //d GU

                cd = GetAsciiCode(GetFileName(FileType.DBS));   //ファイル名
                ms.Write(cd, 0, cd.Length);

                ms.WriteByte(0x0D);         //区切り(CR)
                cd = Encoding.ASCII.GetBytes(string.Format("{0:D8}", fs.Length));
                ms.Write(cd, 0, cd.Length);

                byte[] buffer = new byte[1024];
                while (true)
                {
                    // Copies the file in 1 KB chunks and stops when Read returns 0 at the end of
                    // the file.
                    int cnt = fs.Read(buffer, 0, buffer.Length);
                    if (cnt == 0) break;
                    ms.Write(buffer, 0, cnt);
                }
            }

            ms.Flush();
            return ms;
        }

        private MemoryStream MakeIdxCommand()
        {
            LabelMergeSettings mergeSetting = UserSettings.Label.MergeSettings;

            if (mergeSetting.PrintType != PrintType.SimpleType) return null;

            MemoryStream ms = new MemoryStream();

            WriteTemplateCommand(ms, false);

            // The index is built from the same CSV path, so its offsets refer to the bytes
            // uploaded as the DBS entry.
            using (MemoryStream csmMs = CsvIndexing.MakeIndexStream(mergeSetting.CsvFile))
            {
                // ToArray returns every written byte regardless of the position, which
                // MakeIndexStream leaves at the end.
                byte[] srcArray = csmMs.ToArray();

                //BCIミニマル Ver2.08形式
                ms.WriteByte((byte)0x02);   //STX
                ms.WriteByte((byte)0x1b);   //ESC

                byte[] cd = GetAsciiCode("dGU");    //固定
                ms.Write(cd, 0, cd.Length);         //d GU

                cd = GetAsciiCode(GetFileName(FileType.IDX));   //ファイル名
                ms.Write(cd, 0, cd.Length);

                ms.WriteByte(0x0D);         //区切り(CR)
                cd = Encoding.ASCII.GetBytes(string.Format("{0:D8}", srcArray.Length));
                ms.Write(cd, 0, cd.Length);

                ms.Write(srcArray, 0, srcArray.Length);
            }

            ms.Flush();
            return ms;
        }

        private void WriteTemplateCommand(MemoryStream ms, bool isPost)
        {
            string filePath;
            // isPost selects the post-template, otherwise the pre-template. The settings path is
            // resolved against the application directory, and its bytes are copied unchanged.
            if (isPost)
            {
                filePath = AppRes.Default.Label_CBI_PostTemplate_File;
            }
            else
            {
                filePath = AppRes.Default.Label_CBI_PreTemplate_File;
            }
            filePath = Path.Combine(Program.AppDirName, filePath);

            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                byte[] buffer = new byte[fs.Length];
                int cnt = fs.Read(buffer, 0, buffer.Length);
                ms.Write(buffer, 0, cnt);
            }
        }

        /// <summary>
        /// デザイン印刷用のパラメタファイル生成
        /// </summary>
        private MemoryStream MakeConfigFile()
        {
            long size, fillSize;

            //文書内のファイル情報数 (最大5つ)
            int ItemCount = Commands.Count;

            // Layout: a 512-byte header made of fixed fields, one 64-byte entry per file and
            // zero-filled unused entries; then each file in FileType order, padded to 16 bytes;
            // then, for RegistPrinter only, the post-template.
            MemoryStream result = new MemoryStream();

            //ヘッダ作成
            LabelMergeSettings mergeSetting = UserSettings.Label.MergeSettings;

            //ヘッダサイズ
            long total = HEADER_ALL_SIZE;

            //データサイズ計算
            foreach (KeyValuePair<FileType, byte[]> kvp in Commands)
            {
                // The total covers the header and every padded file but not the post-template.
                // Example: BAS of 100 bytes and TBG of 32 bytes pad to 112 and 32, so the total is
                // 512+112+32 = 656, written as hex "290".
                size = kvp.Value.Length;
                fillSize = GetFillSize(size);
                total += size + fillSize;
            }

            //ヘッダ設定
            WriteItem(result, FIX_SIGNATURE, HEADER_SIGNATURE);
            WriteItem(result, FIX_VERSION, HEADER_VERSION);
            // Numbers are written as unpadded uppercase hex text, left-aligned and zero-filled to
            // the field width.
            WriteItem(result, total, HEADER_TOTAL_LENGTH);
            // The 128-byte comment field holds the merge description, cut to fit by WriteComment.
            WriteComment(result, mergeSetting.Description, HEADER_COMMENT);
            WriteItem(result, FIX_FORMAT, HEADER_FORMAT);
            WriteItem(result, ItemCount, HEADER_NUMBER);

            //ファイル情報作成
            long start = HEADER_ALL_SIZE;

            //ヘッダ設定順番はFileTypeのList順
            foreach (KeyValuePair<FileType, byte[]> kvp in Commands.OrderBy(i => i.Key))
            {
                // Entries and data use the same OrderBy on the key, so each entry's offset matches
                // where its data is written. start grows by size plus padding, which keeps every
                // file on a 16-byte boundary.
                size = kvp.Value.Length;
                fillSize = GetFillSize(size);

                WriteItem(result, GetFileType(kvp.Key), HEADER_FILE_TYPE);
                WriteItem(result, start, HEADER_FILE_OFFSET);
                // The recorded length is the unpadded size; the padding follows from the 16-byte
                // alignment.
                WriteItem(result, size, HEADER_FILE_LENGTH);
                // WriteItem does not truncate, so a name longer than 32 bytes spills into the
                // following bytes.
                WriteItem(result, GetFileName(kvp.Key), HEADER_FILE_NAME);

                start += size + fillSize;
            }

            //書き込まれなかった部分を0で埋める
            WriteFillData(result, (FILE_INFO_NUMBER - ItemCount) * FILE_INFO_SIZE);

            //中身繰り返し
            //ヘッダ設定順番はFileTypeのList順
            byte[] buffer;
            // Same order as the entries above; each file is followed by its padding zeros.
            foreach (KeyValuePair<FileType, byte[]> kvp in Commands.OrderBy(i => i.Key))
            {
                buffer = kvp.Value;
                size = kvp.Value.Length;
                fillSize = GetFillSize(size);

                result.Write(buffer, 0, (int)size);
                WriteFillData(result, fillSize);
            }

            //テンプレートコマンド追加(BAS生成時以外)
            if (this.Param.Type == ProcType.RegistPrinter)
            {
                // The post-template is appended after the container and is not counted in the
                // header's total.
                WriteTemplateCommand(result, true);
            }

            result.Flush();

            return result;

        }

        /// <summary>
        /// 穴埋めデータのサイズを取得
        /// </summary>
        /// <param name="dataSize"></param>
        /// <returns></returns>
        private long GetFillSize(long dataSize)
        {
            // Zero bytes needed to reach the next multiple of 16. For 100 bytes, 100 & 15 = 4
            // gives 12. For 32 bytes the result is 16, which is mapped to 0.
            long fillSize = 16 - (dataSize & 0xf);
            if (fillSize == 16)
            {
                fillSize = 0;
            }
            return fillSize;
        }

        /// <summary>
        /// 穴埋めデータ書き込み
        /// </summary>
        /// <param name="s"></param>
        /// <param name="fillSize"></param>
        private void WriteFillData(Stream s, long fillSize)
        {
            // Writes one zero byte per count; a zero or negative count writes nothing.
            for (int i = 0; i < fillSize; i++)
            {
                s.WriteByte(0);
            }
        }

        /// <summary>
        /// コメント書き込み
        /// </summary>
        /// <param name="s"></param>
        /// <param name="text"></param>
        /// <param name="size"></param>
        private void WriteComment(Stream s, string text, long size)
        {
            // UTF-8 that throws on text it cannot encode and, when decoding, drops invalid bytes
            // instead of replacing them.
            Encoding encoding = Encoding.GetEncoding("UTF-8", EncoderFallback.ExceptionFallback, new DecoderReplacementFallback(""));
            byte[] bs = encoding.GetBytes(text);
            // Cuts to at most size-1 bytes, and decoding that prefix drops any character split by
            // the cut. Example: 43 three-byte characters (129 bytes) cut to 127 bytes keep 42
            // characters (126 bytes), followed by 2 zero bytes. The field always ends with at
            // least one zero byte.
            string stmp = encoding.GetString(bs, 0, (int)Math.Min(size - 1, bs.Length));
            bs = encoding.GetBytes(stmp);
            s.Write(bs, 0, bs.Length);
            WriteFillData(s, size - bs.Length);
        }

        /// <summary>
        /// 項目書き込み
        /// </summary>
        /// <param name="s"></param>
        /// <param name="o"></param>
        /// <param name="size"></param>
        private void WriteItem(Stream s, object o, long size)
        {
            // A shorter value is zero-filled to the width; a longer value is written whole with no
            // fill.
            byte[] bs = GetAsciiCode(o);
            s.Write(bs, 0, bs.Length);
            WriteFillData(s, size - bs.Length);
        }

        /// <summary>
        /// 指定された値をASCIIコードに変換する (数値は16進数表記)
        /// </summary>
        /// <param name="o"></param>
        private byte[] GetAsciiCode(object o)
        {
            string s;
            // Strings are used as they are; any other value is formatted as uppercase hex without
            // padding, so 512 becomes "200". Encoding.ASCII turns characters outside ASCII into
            // '?'.
            if (o is string)
            {
                s = o.ToString();
            }
            else
            {
                s = string.Format("{0:X}", o);
            }
            return Encoding.ASCII.GetBytes(s);
        }
        #endregion

        #region BAS (Ver.CSJgx or Later)
        /// <summary>
        /// ラベルデザイン印刷の場合のBASファイル
        /// </summary>
        /// <remarks>
        /// ファイルラベル印刷、CSVを一括印刷で使用する
        /// </remarks>
        /// <returns></returns>
        private MemoryStream MakeBasicCommand()
        {
            // Frames the generated program like the CSV upload but with STX "IGzA" and no ESC:
            // pre-template, STX, "IGzA", BAS file name, CR, eight-digit decimal length, program
            // bytes.
            MemoryStream ms = new MemoryStream();
             using (MemoryStream basMs = MakeBasicProgram())
            {
                WriteTemplateCommand(ms, false);
                ms.WriteByte((byte)0x02);   //STX
                byte[] cd = GetAsciiCode("IGzA");
                ms.Write(cd, 0, cd.Length);
                // ファイル名
                cd = GetAsciiCode(GetFileName(FileType.BAS));
                ms.Write(cd, 0, cd.Length);
                // 最終区切り(CR)
                ms.WriteByte(0x0D);
                // 制御部データ長
                cd = Encoding.ASCII.GetBytes(string.Format("{0:D8}", basMs.Length));
                ms.Write(cd, 0, cd.Length);

                // GetBuffer may be longer than the data, so only Length bytes are written.
                ms.Write(basMs.GetBuffer(), 0, (int)basMs.Length);
            }
            ms.Flush();
            return ms;
        }

        private MemoryStream MakeBasicProgram()
        {
            // Sections are written in this order: file list (lines from 0001), settings (0100 to
            // 0430), design commands (from 6000), then the shared template text. The writer is
            // flushed, not disposed, so basMs stays open for the caller.
            MemoryStream basMs = new MemoryStream();
            StreamWriter sw = new StreamWriter(basMs, new UTF8Encoding(false));

            MakeBasicFileNamePart(sw);
            MakeBasicDefinePart(sw);

            // The original design commands are still in Commands[BAS] here; MakeStartupCommand
            // replaces them only after this returns.
            byte[] cmd = Commands[FileType.BAS];
            MakeBasicCommandPart(sw, cmd);

            //テンプレートの書き込み
            string filePath = AppRes.Default.Label_CBI_Template_File;
            filePath = Path.Combine(Program.AppDirName, filePath);
            // The template is decoded as UTF-8 and written after the generated lines, re-encoded
            // as UTF-8 without a BOM.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (StreamReader rdr = new StreamReader(fs, System.Text.Encoding.UTF8))
            {
                string text = rdr.ReadToEnd();
                sw.Write(text);
            }

            sw.Flush();

            return basMs;
        }

        /// <summary>
        /// ラベルファイルの定義部分を書き込む
        /// </summary>
        /// <param name="sw"></param>
        private void MakeBasicFileNamePart(StreamWriter sw)
        {
            string buf;
            int baseLineIndex = 1;
            int addLineIndex = 1;

            // Lists every file in Commands except BAS and AEX, one comment line each, numbered
            // 0001 upward, for example "0001 'TBG,<id>,<drive>Sample.TBG, <description>". IDX
            // shows as DBS, and every listed file uses the NoneType drive.
            foreach (KeyValuePair<FileType, byte[]> kvp in Commands.OrderBy(i => i.Key))
            {
                switch (kvp.Key)
                {
                    case FileType.BAS:  //起動BAS自体のファイル名は記載しない
                        continue;
                    case FileType.AEX:  //何の記述もない抜け殻ファイル
                        continue;
                }

                buf = string.Format("{0:0000} '{1},{2},{3}{4}, {5}",
                    baseLineIndex, GetFileType(kvp.Key), GetFileId(kvp.Key), GetDriveLetter(PrintType.NoneType), GetFileName(kvp.Key), GetFileDescription(kvp.Key));
                sw.WriteLine(buf);

                baseLineIndex += addLineIndex;
            }

            //敢えて別にループを回して「DBSの次」にCSVを追加します
            LabelMergeSettings mergeSetting = UserSettings.Label.MergeSettings;

            // Batch printing has no DBS entry in Commands, so the CSV on the USB drive, under the
            // fixed name from settings, is listed here after the loop's lines.
            if (mergeSetting.PrintType == PrintType.BatchType)
            {
                FileType type = FileType.DBS;
                PrintType printType = mergeSetting.PrintType;
                buf = string.Format("{0:0000} '{1},{2},{3}{4}, {5}",
                    baseLineIndex, type, GetFileId(type), GetDriveLetter(printType), GetCsvFileName(printType), GetFileDescription(type));
                sw.WriteLine(buf);
                baseLineIndex += addLineIndex;
            }

            //印刷データごとに変わる部分
            buf = string.Format("{0:0000} 'DESCRIPTION,{1}, description", baseLineIndex, mergeSetting.Description);
            sw.WriteLine(buf);
            baseLineIndex += addLineIndex;

            sw.Flush();
        }

        /// <summary>
        /// ラベルの文書定義部分を書き込む
        /// </summary>
        /// <param name="sw"></param>
        private void MakeBasicDefinePart(StreamWriter sw)
        {
            string buf;

            int addLineIndex = 10;  //行の連番
            LabelCommandSettings cmd = UserSettings.Label.CommandSettings;
            LabelMergeSettings merge = UserSettings.Label.MergeSettings;

            // Each setting is a bare comment line at N, a text comment at N+2 and the assignment
            // at N+10, in blocks that restart at 100, 200, 300 and 400. Trace: 0100/0102, then
            // 0110 operationMode, 0120/0122, 0130 maxMergeIndex, and, unless batch, 0140/0142 and
            // 0150 inputDevice3$.
            int baseLineIndex = 100;
            //----
            buf = string.Format("{0:0000} '", baseLineIndex);
            sw.WriteLine(buf);

            buf = string.Format("{0:0000} ' {1}", baseLineIndex + 2, "Operation mode. 0:Scanned Data Printing, 1:CSV File Conversion Printing, 2:CSV File Batch Printing");
            sw.WriteLine(buf);
            baseLineIndex += addLineIndex;
            // operationMode is the PrintType's integer value.
            buf = string.Format("{0:0000} operationMode={1}", baseLineIndex, (int)merge.PrintType);
            sw.WriteLine(buf);
            baseLineIndex += addLineIndex;

            //----
            buf = string.Format("{0:0000} '", baseLineIndex);
            sw.WriteLine(buf);
            buf = string.Format("{0:0000} ' {1}", baseLineIndex + 2, "Merge data count per page. 0-99");
            sw.WriteLine(buf);
            baseLineIndex += addLineIndex;

            // Written from MergeCount, which must be set before this runs.
            buf = string.Format("{0:0000} maxMergeIndex={1}", baseLineIndex, MergeCount);
            sw.WriteLine(buf);

            //----
            if (merge.PrintType != PrintType.BatchType)
            {
                // The input device line is written for design printing and CSV conversion
                // printing, not for batch printing.
                baseLineIndex += addLineIndex;
                buf = string.Format("{0:0000} '", baseLineIndex);
                sw.WriteLine(buf);
                buf = string.Format("{0:0000} ' {1}", baseLineIndex + 2, "Input device name for channel #3. \"USC\"/\"SER\"/\"PAR\"/\"USB\"/\"ETH\"/\"LAN\"");
                sw.WriteLine(buf);
                baseLineIndex += addLineIndex;

                buf = string.Format("{0:0000} inputDevice3$=\"{1}\"", baseLineIndex, merge.InputDevice.ToString());
                sw.WriteLine(buf);
            }
            //SimpleType = 1,     // CSV変換印刷
            //BatchType = 2       // CSV一括印刷
            if (merge.PrintType != PrintType.NoneType)
            {
                // CSV settings for SimpleType and BatchType: 0200/0202, 0210 dataDrive$,
                // 0220/0222, 0230 dataFile$, and for SimpleType also 0240/0242 and 0250 indexFile$
                // with this design's IDX name.
                baseLineIndex = 200;
                //---
                buf = string.Format("{0:0000} '", baseLineIndex);
                sw.WriteLine(buf);
                buf = string.Format("{0:0000} ' {1}", baseLineIndex + 2, "CSV file storage drive name.");
                sw.WriteLine(buf);
                baseLineIndex += addLineIndex;

                buf = string.Format("{0:0000} dataDrive$=\"{1}\"", baseLineIndex, GetDriveLetter(merge.PrintType));
                sw.WriteLine(buf);

                //----
                baseLineIndex += addLineIndex;
                buf = string.Format("{0:0000} '", baseLineIndex);
                sw.WriteLine(buf);
                buf = string.Format("{0:0000} ' {1}", baseLineIndex + 2, "CSV file name.");
                sw.WriteLine(buf);
                baseLineIndex += addLineIndex;

                buf = string.Format("{0:0000} dataFile$=\"{1}\"", baseLineIndex, GetCsvFileName(merge.PrintType));
                sw.WriteLine(buf);

                //CSV変換印刷時のみ
                if (merge.PrintType == PrintType.SimpleType)
                {
                    //----
                    baseLineIndex += addLineIndex;
                    buf = string.Format("{0:0000} '", baseLineIndex);
                    sw.WriteLine(buf);
                    buf = string.Format("{0:0000} ' {1}", baseLineIndex + 2, "IDX file name.");
                    sw.WriteLine(buf);
                    baseLineIndex += addLineIndex;

                    buf = string.Format("{0:0000} indexFile$=\"{1}\"", baseLineIndex, GetFileName(FileType.IDX));
                    sw.WriteLine(buf);
                }
            }

            //----
            baseLineIndex = 300;
            buf = string.Format("{0:0000} '", baseLineIndex);
            sw.WriteLine(buf);
            buf = string.Format("{0:0000} ' {1}", baseLineIndex + 2, "Number of copies.");
            sw.WriteLine(buf);
            baseLineIndex += addLineIndex;
            // copies is also read by the Q lines that MakeBasicCommandPart generates.
            buf = string.Format("{0:0000} copies={1}", baseLineIndex, cmd.Quantity);
            sw.WriteLine(buf);

            baseLineIndex = 400;
            //----
            buf = string.Format("{0:0000} '", baseLineIndex);
            sw.WriteLine(buf);
            buf = string.Format("{0:0000} ' {1}", baseLineIndex + 2, "Title name.");
            sw.WriteLine(buf);
            baseLineIndex += addLineIndex;
            buf = string.Format("{0:0000} titleName$=\"{1}\"", baseLineIndex, GetFileTitle());
            sw.WriteLine(buf);

            baseLineIndex += addLineIndex;
            //----
            buf = string.Format("{0:0000} '", baseLineIndex);
            sw.WriteLine(buf);
            buf = string.Format("{0:0000} ' {1}", baseLineIndex + 2, "Title description.");
            sw.WriteLine(buf);
            baseLineIndex += addLineIndex;
            // Each quote in the description becomes "&CHR$(34)&" so the string literal stays
            // closed. He "X" is written as "He "&CHR$(34)&"X"&CHR$(34)&"".
            buf = string.Format("{0:0000} titleDescription$=\"{1}\"", baseLineIndex, merge.Description.Replace("\"", "\"&CHR$(34)&\""));
            sw.WriteLine(buf);

            sw.Flush();
        }

        /// <summary>
        /// 制御部分を書き込む
        /// </summary>
        /// <param name="sw"></param>
        private static void MakeBasicCommandPart(StreamWriter sw, byte[] cmd)
        {
            string buf;

            int baseLineIndex = 6000;  //行の連番
            int addLineIndex = 10;  //行の連番

            buf = string.Format("{0:0000} ' {1}", baseLineIndex, "***Do not remove this line. ***");
            sw.WriteLine(buf);

            using (MemoryStream ms = new MemoryStream(cmd))
            using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8))
            {
                while (!sr.EndOfStream)
                {
                    // ReadLine splits on CR, LF and CRLF, so line ends in the design data are
                    // dropped and each line gets CR$ instead.
                    string line = sr.ReadLine();

                    StringBuilder sb = new StringBuilder();

                    // A five-character line starting with Q is rebuilt as "Q" followed by the
                    // right four characters of "0000" joined to STR$(copies), so the program's
                    // copies value sets the quantity.
                    if (line.StartsWith("Q") && line.Length == 5)
                    {
                        AppendText(sb, "\"" + line[0] + "\"");
                        AppendText(sb, "RIGHT$(\"0000\"&STR$(copies),4)");
                    }
                    else
                    {
                        List<byte> commands = new List<byte>();

                        // Re-encodes the line and splits it at STX and ESC bytes: pending bytes
                        // are emitted as text, then the control's name. STX A B gives STX$&"AB",
                        // so the line becomes 6010 PRINT #1 : STX$&"AB"&CR$.
                        byte[] lineBytes = Encoding.UTF8.GetBytes(line);

                        foreach (var b in lineBytes)
                        {
                            // 制御コードはBASのコマンドに置換える
                            if (dicControls.ContainsKey(b))
                            {
                                AppendText(sb, commands);
                                AppendText(sb, dicControls[b]);
                            }
                            else
                            {
                                commands.Add(b);
                            }
                        }

                        AppendText(sb, commands);
                    }
                    AppendText(sb, "CR$");

                    baseLineIndex += addLineIndex;
                    buf = string.Format("{0:0000} {1} {2}", baseLineIndex, "PRINT #1 :", sb.ToString());
                    sw.WriteLine(buf);

                }
            }

            baseLineIndex += addLineIndex;
            buf = string.Format("{0:0000} {1}", baseLineIndex, "RETURN");
            sw.WriteLine(buf);
            sw.Flush();

            // Throws once the RETURN line reaches 8000, which happens with 199 or more command
            // lines.
            if (baseLineIndex >= 8000)
            {
                 throw new InvalidDataException(string.Format("ラベルデザインコマンドが長すぎます ({0})", baseLineIndex));
            }
        }

        private static void AppendText(StringBuilder sb, string text)
        {
            // Joins pieces with BASIC's "&" concatenation, with no "&" before the first piece.
            if (sb.Length > 0)
            {
                sb.Append("&");
            }
            sb.Append(text);
        }

        private static void AppendText(StringBuilder sb, List<byte> list)
        {
            // With nothing pending, nothing is appended, so consecutive control codes join
            // directly.
            if (list.Count <= 0)
            {
                return;
            }

            // Decodes the pending bytes and clears the caller's list, so the same list can collect
            // the next run of bytes.
            string txt = Encoding.UTF8.GetString(list.ToArray());
            list.Clear();

            // Splits at "@@" and drops empty pieces, so "A@@INPUT01@@B" gives
            // "A"&mergeData$(1)&"B". The check is made on each piece, so any piece starting with
            // INPUT is treated as a merge field even when it stood outside the marks.
            string[] texts = txt.Split(new string[] { MERGE_MARK }, StringSplitOptions.RemoveEmptyEntries);
            int numOfMerge;
            foreach (string text in texts)
            {
                if (text.StartsWith(LabelCommand.MERGE_KEYWORD))
                {
                    // A number after INPUT becomes an index into mergeData$, so INPUT03 gives
                    // mergeData$(3). Otherwise the piece is emitted unquoted with "$" added, so
                    // INPUTX gives INPUTX$.
                    if (int.TryParse(text.Substring(LabelCommand.MERGE_KEYWORD.Length), out numOfMerge))
                    {
                        AppendText(sb, string.Format("mergeData$({0})", numOfMerge));
                    }
                    else
                    {
                        AppendText(sb, text + "$");
                    }
                }
                else
                {
                    // Plain text is quoted; a double quote inside it is joined in as CHR$(34).
                    AppendText(sb, "\"" + text.Replace("\"", "\"&CHR$(34)&\"") + "\"");
                }
            }
        }
        #endregion
    }

}
