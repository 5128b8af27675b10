using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using LabelExporter;
using Xunit;

namespace Tests
{
    public class LabelExporterTests
    {
        private static readonly string Clf = Path.Combine(Exporter.Examples, "label.clf");
        private static readonly string Settings = Path.Combine(Exporter.Examples, "LabelPrinterSettings.json");
        private static readonly string ExeDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Header fields are fixed-width ASCII padded with NULs; trimming them lets a field compare
        /// as plain text, e.g. "BCFPAC" in its 8-byte slot.
        /// </summary>
        private static string Ascii(byte[] data, int offset, int length)
        {
            return Encoding.ASCII.GetString(data, offset, length).TrimEnd('\0');
        }

        private static string Text(byte[] data)
        {
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// The header's file entries: type, offset, length, name.
        /// </summary>
        private static List<Tuple<string, int, int, string>> Entries(byte[] package)
        {
            var entries = new List<Tuple<string, int, int, string>>();
            // The entry count is 24 hex digits at byte 168. Entries follow from byte 192, 64 bytes
            // each: an 8-byte type, 8 hex digits of offset, 16 hex digits of length and a 32-byte
            // name.
            int count = int.Parse(Ascii(package, 168, 24), NumberStyles.HexNumber);
            for (int i = 0; i < count; i++)
            {
                int at = 192 + i * 64;
                entries.Add(Tuple.Create(Ascii(package, at, 8), int.Parse(Ascii(package, at + 8, 8), NumberStyles.HexNumber),
                    int.Parse(Ascii(package, at + 16, 16), NumberStyles.HexNumber), Ascii(package, at + 32, 32)));
            }
            return entries;
        }

        private static string Payload(byte[] package, string name)
        {
            // Single fails the case when the name is missing or appears twice; the payload bytes
            // are decoded as UTF-8.
            var entry = Entries(package).Single(e => e.Item4 == name);
            return Text(package.Skip(entry.Item2).Take(entry.Item3).ToArray());
        }

        private static byte[] Export(params string[] args)
        {
            // /type:2 with /out:LABEL.PRN saves a package; the relative path lands in the run's
            // TempDir, which is its working directory. A successful run must leave no log, so the
            // log serves as the failure message and is then asserted null.
            var run = Exporter.Run(new[] { "/type:2", "/out:LABEL.PRN" }.Concat(args).ToArray());
            Assert.True(run.ExitCode == 0, run.Log);
            Assert.Null(run.Log);
            return File.ReadAllBytes(Path.Combine(run.TempDir, "LABEL.PRN"));
        }

        [Fact]
        public void Usage_IsWrittenToTheKeptLog()
        {
            var run = Exporter.Run("/?");
            // Asking for usage counts as a refusal: exit code 255, with the usage line written to
            // the log.
            Assert.Equal(255, run.ExitCode);
            Assert.Contains("/type:(処理タイプ) /in:(CLFファイルパス)", run.Log);
        }

        [Theory]
        [InlineData("パラメータ /type: が指定されていません。", "/in:{clf}")]
        [InlineData("パラメータ /type:x の指定が整数ではありません。", "/type:x", "/in:{clf}")]
        [InlineData("パラメータ /type:5 の指定が間違っています。", "/type:5", "/in:{clf}")]
        [InlineData("パラメータ /in: が指定されていません。", "/type:0")]
        [InlineData("パラメータ /in:/nonexistent.clf で指定されたファイルが見つかりません。", "/type:0", "/in:/nonexistent.clf")]
        [InlineData("パラメータ /out: が指定されていません。", "/type:2", "/in:{clf}")]
        [InlineData("パラメータ /printer:OTHER_Label で指定されたプリンタは対象プリンタではありません。", "/type:0", "/in:{clf}", "/printer:OTHER_Label")]
        [InlineData("パラメータ /frame:x の指定が整数ではありません。", "/type:0", "/in:{clf}", "/frame:x")]
        [InlineData("パラメータ /setting:/nonexistent.json で指定されたファイルが見つかりません。", "/type:0", "/in:{clf}", "/setting:/nonexistent.json")]
        [InlineData("パラメータ /frame: で指定されたフレームがありません。", "/type:0", "/in:{clf}", "/frame:2")]
        [InlineData("パラメータ /in: で指定されたファイルが読み込めませんでした。", "/type:0", "/in:{settings}")]
        public void BadOption_IsRefusedWithItsMessage(string message, params string[] args)
        {
            // {clf} and {settings} become the example layout and settings paths; the last case
            // passes the JSON settings as /in: to get the unreadable-layout message.
            var run = Exporter.Run(args.Select(a => a.Replace("{clf}", Clf).Replace("{settings}", Settings)).ToArray());
            Assert.Equal(255, run.ExitCode);
            Assert.Contains(message, run.Log);
        }

        [Fact]
        public void SaveFile_WritesHeaderAndPaddedFiles()
        {
            byte[] package = Export("/in:" + Clf, "/setting:" + Settings);

            // The header is checked field by field: 8-byte magic, 8-byte version, 16 hex digits of
            // total length, the 128-byte description from the settings, then the SAIMDAT tag.
            Assert.Equal("BCFPAC", Ascii(package, 0, 8));
            Assert.Equal("0000001", Ascii(package, 8, 8));
            Assert.Equal(package.Length, int.Parse(Ascii(package, 16, 16), NumberStyles.HexNumber));
            Assert.Equal("Example label", Ascii(package, 32, 128));
            Assert.Equal("SAIMDAT", Ascii(package, 160, 8));
            var entries = Entries(package);
            Assert.Equal(new[] { "TBG", "PRV", "DBS", "DBS", "BAS" }, entries.Select(e => e.Item1));
            Assert.Equal(new[] { "LABEL.TBG", "LABEL.PRV", "LABEL.CSV", "LABEL.IDX", "LABEL.BAS" }, entries.Select(e => e.Item4));
            // The first file starts at 512, and each later file starts at the next multiple of 16
            // after the one before, with zero bytes between. For example, offset 512 with length
            // 100 ends at 612, so 12 zero bytes follow and the next file starts at 624. The last
            // file's padding must end exactly at the package end.
            int next = 512;
            foreach (var entry in entries)
            {
                Assert.Equal(next, entry.Item2);
                next = (entry.Item2 + entry.Item3 + 15) / 16 * 16;
                Assert.All(package.Skip(entry.Item2 + entry.Item3).Take(next - entry.Item2 - entry.Item3), b => Assert.Equal(0, b));
            }
            Assert.Equal(package.Length, next);

            byte[] csv = File.ReadAllBytes(Path.Combine(Exporter.Examples, "merge.csv"));
            // The CSV payload ends with its name, a CR, an eight-digit field and the merge file's
            // bytes unchanged. The index payload must match what CsvIndexing builds in-process
            // from the same file.
            Assert.EndsWith("LABEL.CSV\r00000058" + Text(csv), Payload(package, "LABEL.CSV"));
            Assert.EndsWith(Text(CsvIndexing.MakeIndexStream(Path.Combine(Exporter.Examples, "merge.csv")).ToArray()), Payload(package, "LABEL.IDX"));
            string bas = Payload(package, "LABEL.BAS");
            // LABEL.BAS holds numbered program lines. Merge fields become mergeData$(n) joined
            // into the command text, and the quantity line is built at run time from copies,
            // padded to four digits.
            Assert.Contains("0003 'DBS,20,F:LABEL.CSV, Merge data", bas);
            Assert.Contains("0130 maxMergeIndex=2", bas);
            Assert.Contains("0250 indexFile$=\"LABEL.IDX\"", bas);
            Assert.Contains("0310 copies=2", bas);
            Assert.Contains("PRINT #1 : \"TP1,50,562,2,3,10,0,A,\"&mergeData$(1)&CR$", bas);
            Assert.Contains("&mergeData$(2)&CR$", bas);
            Assert.Contains("PRINT #1 : \"NV1,0,0,1,LABEL.TBG\"&CR$", bas);
            Assert.Contains("PRINT #1 : \"Q\"&RIGHT$(\"0000\"&STR$(copies),4)&CR$", bas);
            Assert.Contains("GOSUB 6000", bas);
        }

        [Fact]
        public void TestPrint_SendsExactlyTheDesignItBuilt()
        {
            string[] args = { "/type:0", "/in:" + Clf, "/setting:" + Settings };
            string[] before = Exporter.Jobs();
            var run = Exporter.Run(args);
            Assert.True(run.ExitCode == 0, run.Log);
            byte[] job = Exporter.WaitForJob(before);

            // The same command is built in-process from the same arguments, so the sent job must
            // match it byte for byte and go to the printer name it resolves.
            LabelCommand command = LayoutFile.MakeLabelCommand(Param.Create(args));
            Assert.Equal("QUADETIX_Label", command.PrinterName);
            Assert.Equal(command.MakeMemoryStream().ToArray(), job);
            string text = Encoding.ASCII.GetString(job);
            Assert.DoesNotContain("BCFPAC", text);
            Assert.Contains("TP1,50,562,2,3,10,0,A,ORD-000\r", text);
            // The bitmap record follows DrawBitmap's field order, ending with the packed size: 812
            // pixels give (812 + 7) / 8 = 102 bytes a row, and 102 × 608 rows is 62016.
            Assert.Contains("\rBM1,0,0,0,0,203,1,20,812,608,62016\r", text);
            // The job closes with the four-digit quantity line for one label and then the end
            // line.
            Assert.EndsWith("Q0001\rE\r", text);
        }

        [Fact]
        public void Register_SendsThePackageThenThePostTemplate()
        {
            string[] before = Exporter.Jobs();
            var run = Exporter.Run("/type:1", "/in:" + Clf, "/out:LABEL.PRN", "/printer:QUADETIX_Label", "/setting:" + Settings);
            Assert.True(run.ExitCode == 0, run.Log);
            byte[] job = Exporter.WaitForJob(before);
            byte[] post = File.ReadAllBytes(Path.Combine(ExeDir, "CBI_PostTemplate.txt"));

            Assert.Equal("BCFPAC", Ascii(job, 0, 8));
            // The job is the package followed by the post template. The package's length field
            // counts only the package, so the two split at the job length minus the template
            // length.
            Assert.Equal(job.Length - post.Length, int.Parse(Ascii(job, 16, 16), NumberStyles.HexNumber));
            Assert.Equal(post, job.Skip(job.Length - post.Length));
            // Sending to the printer leaves no LABEL.PRN, even though /out: is given.
            Assert.False(File.Exists(Path.Combine(run.TempDir, "LABEL.PRN")));
        }

        [Fact]
        public void Frame1_ExportsTheLandscapePageTurned()
        {
            byte[] package = Export("/in:" + Clf, "/frame:1", "/setting:" + Settings);
            string bas = Payload(package, "LABEL.BAS");
            // R000 becomes rotation 4 and R090 rotation 1; points are measured along the swapped axes.
            Assert.Contains("\"TP4,130,50,", bas);
            Assert.Contains("\"TP1,30,270,2,3,10,0,B,\"&mergeData$(1)&CR$", bas);
            // This frame binds only one merge field.
            Assert.Contains("0130 maxMergeIndex=1", bas);
            // The stored bitmap for frame 1 carries rotation 4.
            Assert.StartsWith("\x02IBLABEL.TBG,4,0,0,20,", Payload(package, "LABEL.TBG"));
        }

        [Fact]
        public void InchLayout_IsMeasuredInItsOwnUnitUnderTheDefaultEditingUnit()
        {
            string clf = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".clf");
            File.WriteAllText(clf, "<LayoutDocument Unit=\"Inch\" Printer=\"QUADETIX_Label\"><Paper Name=\"2.00x1.00&quot;\" Unit=\"Inch\" Width=\"2\" Height=\"1\" /><Page Width=\"2\" Length=\"1\">"
                + "<Element ElementType=\"Text\" LabelFontType=\"Printer\" DefaultText=\"INCH\" X=\"0.1\" Y=\"0.05\" Width=\"1\" Height=\"0.2\" />"
                + "<Element ElementType=\"BarCode\" CodeType=\"Code39\" DefaultText=\"123\" CellPitch=\"0.01\" QuietZone=\"10\" BarHeight=\"0.3\" X=\"0.1\" Y=\"0.5\" Width=\"1.2\" Height=\"0.4\" /></Page></LayoutDocument>");
            byte[] package = Export("/in:" + clf);

            // 2x1 inch at 203 dpi; the printer-font text is drawn into the bitmap, the barcode is a command.
            string header = "\x02IBLABEL.TBG,1,0,0,20,406,203,10353\r";
            // Two inches at 203 dpi give 406 pixels a row and one inch gives 203 rows. Rows pack
            // to (406 + 7) / 8 = 51 bytes, and 51 × 203 = 10353 bytes of image.
            Assert.StartsWith(header, Payload(package, "LABEL.TBG"));
            // At least one image byte must be nonzero, meaning some black pixel from the drawn
            // text.
            Assert.Contains(package.Skip(Entries(package).Single(e => e.Item4 == "LABEL.TBG").Item2 + header.Length).Take(10353), b => b != 0);
            Assert.Contains("\"BC1,200,100,101,2,2,300,0,", Payload(package, "LABEL.BAS"));
        }

        [Fact]
        public void Setting_TheNamedFileIsUsed()
        {
            string settings = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(settings, "{\"MergeSettings\":{\"PrintType\":\"NoneType\",\"Description\":\"Other\"},\"CommandSettings\":{\"Quantity\":7,\"IsPrintMedia\":true,\"IsPrintOffset\":true}}");
            byte[] package = Export("/in:" + Clf, "/setting:" + settings);

            Assert.Equal("Other", Ascii(package, 32, 128));
            // With PrintType NoneType, no merge files are packed; only TBG, PRV and BAS remain.
            Assert.Equal(new[] { "LABEL.TBG", "LABEL.PRV", "LABEL.BAS" }, Entries(package).Select(e => e.Item4));
            string bas = Payload(package, "LABEL.BAS");
            // The program gets operationMode=0 and no dataFile$ line. Quantity 7 becomes copies=7,
            // and the media and offset settings write nothing even though their flags are true.
            Assert.Contains("0110 operationMode=0", bas);
            Assert.Contains("0310 copies=7", bas);
            Assert.DoesNotContain("dataFile$=", bas);
            Assert.DoesNotContain("Offset=", bas);
            Assert.DoesNotContain("MediaHandling", bas);
        }

        [Fact]
        public void Quotes_InTheDescriptionAndTheTextAreJoinedInAsChr34()
        {
            string clf = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".clf");
            File.WriteAllText(clf, "<LayoutDocument Printer=\"QUADETIX_Label\"><Paper Name=\"4.00x3.00&quot;\" Unit=\"Inch\" Width=\"4\" Height=\"3\" /><Page Width=\"101.6\" Length=\"76.2\">"
                + "<Element ElementType=\"Text\" LabelFont=\"A\" DefaultText=\"12&quot; ruler\" X=\"1\" Y=\"1\" Width=\"30\" Height=\"5\" /></Page></LayoutDocument>");
            string settings = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(settings, "{\"MergeSettings\":{\"Description\":\"12\\\" ruler\"}}");
            string bas = Payload(Export("/in:" + clf, "/setting:" + settings), "LABEL.BAS");

            // A quote inside a BASIC string is written by closing the string, joining CHR$(34) and
            // reopening it, so 12" ruler becomes "12"&CHR$(34)&" ruler". This holds both for the
            // description and for layout text.
            Assert.Contains("0430 titleDescription$=\"12\"&CHR$(34)&\" ruler\"", bas);
            Assert.Contains(",12\"&CHR$(34)&\" ruler\"&CR$", bas);
        }

        [Theory]
        [InlineData(188, 0)]
        [InlineData(189, 254)]
        public void DesignCommands_AreLimitedToTheDesignBlock(int texts, int exitCode)
        {
            string clf = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".clf");
            var xml = new StringBuilder("<LayoutDocument Printer=\"QUADETIX_Label\"><Paper Name=\"4.00x3.00&quot;\" Unit=\"Inch\" Width=\"4\" Height=\"3\" /><Page Width=\"101.6\" Length=\"76.2\">");
            for (int i = 0; i < texts; i++)
            {
                xml.Append("<Element ElementType=\"Text\" LabelFont=\"A\" DefaultText=\"T\" X=\"1\" Y=\"1\" Width=\"5\" Height=\"5\" />");
            }
            File.WriteAllText(clf, xml.Append("</Page></LayoutDocument>").ToString());

            // 188 identical text elements still fit. The 189th pushes the design commands over
            // their limit, and the run ends with exit code 254 and the length message.
            var run = Exporter.Run("/type:2", "/in:" + clf, "/out:LABEL.PRN");
            Assert.Equal(exitCode, run.ExitCode);
            if (exitCode != 0)
            {
                Assert.Contains("ラベルデザインコマンドが長すぎます (8000)", run.Log);
            }
        }

        [Theory]
        [InlineData("123456789,x\nabc,def\n", false, "352441C2,0000000012\nCBF43926,0000000000\n")]
        [InlineData("123456789,x\nabc,def\n", true, "352441C2,0000000015\nCBF43926,0000000003\n")]
        [InlineData("a\nb\nc\n", false, "06B9DF6F,0000000004\n71BEEFF9,0000000002\nE8B7BE43,0000000000\n")]
        [InlineData("ab,\nb,x\n", false, "71BEEFF9,0000000004\n9E83486D,0000000000\n")]
        public void CsvIndex_HoldsSortedCrcsAndRecordOffsets(string records, bool bom, string index)
        {
            // Index lines read "CRC,offset": the CRC-32 of a record's first field in eight hex
            // digits, then the record's byte offset in ten digits, sorted by CRC. In the first row
            // set, "abc" starts at byte 12, after "123456789,x\n", and its CRC 352441C2 sorts
            // before CBF43926, the CRC of "123456789". With a BOM the offsets grow by 3 but the
            // CRCs stay the same. "ab,\nb,x\n" hashes "b" exactly as "a\nb\nc\n" does, so only the
            // first field counts.
            string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            byte[] data = Encoding.ASCII.GetBytes(records);
            File.WriteAllBytes(csv, bom ? new byte[] { 0xEF, 0xBB, 0xBF }.Concat(data).ToArray() : data);
            Assert.Equal(index, Text(CsvIndexing.MakeIndexStream(csv).ToArray()));
        }
    }
}
