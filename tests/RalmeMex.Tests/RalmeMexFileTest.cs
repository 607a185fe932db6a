/*
 * Tests the document file formats through RalmeMexSave and RalmeMexControl.LoadFile. Save writes a
 * document in save type 0, 1 or 2 and first checks that GetFileSize predicted the exact number of
 * bytes written. The round-trip test saves a document with two fonts, two colours, a separator and
 * right alignment, loads it again, and compares the letter memory, colours and font descriptions.
 * Other tests load plain ANSI and UTF-16 text and version 1 files written byte by byte, and check
 * the error code and the resulting text for each kind of bad input.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using IOSystem;
using TDDraw;
using Xunit;

namespace RalmeMex.Tests
{
	// <summary>保存と読み込みの形式を確かめます</summary>
	public class RalmeMexFileTest
	{
		// <summary>一時ファイルのパスです</summary>
		private static string GetPath(string Name)
		{
			// Files go in the temp folder under fixed names, so each run overwrites the files of
			// the run before.
			return Path.Combine(Path.GetTempPath(), "RalmeMexTest_" + Name);
		}

		// <summary>2 つのフォントと色、区切りのある文書を作ります</summary>
		private static RalmeMexControl CreateFormatted()
		{
			RalmeMexControl Text = TestWindow.CreateText();
			TDDrawTextLetter Letter = Text.TextLetter;
			Letter.InsertText("Hello wonder\nworld");
			// FindFont and FindColor select the letters that use the first entry, and ChangedFont
			// and ChangedColor move that selection to the added entry, so the saved document
			// really uses two fonts and two colours.
			TestText.MoveTo(Letter, 9);
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.InsertSeparator);
			Text.AddFont(TestText.Font(31));
			Text.AddColor(0xFF123456);
			Letter.FindFont(Letter.FontList[0]);
			Text.ChangedFont(Letter.FontList[1]);
			TestText.MoveTo(Letter, 2);
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.FirstRight);
			Letter.InsertLetter('!');
			Letter.FindColor(Letter.ColorList[0]);
			Text.ChangedColor(Letter.ColorList[1]);
			Text.ChangedAlignment(TDDrawTextAlignment.Right);
			return Text;
		}

		// <summary>形式で保存し、保存前のサイズが書いたサイズと同じかを確かめます</summary>
		private static string Save(RalmeMexControl Text, int Type, byte[] Preview)
		{
			TDDrawTextLetter Letter = Text.TextLetter;
			// Putting the type and the font count in the name keeps the formatted and the
			// single-font documents from sharing a file.
			string FilePath = GetPath("RoundTrip" + Type + Letter.FontCount);
			RalmeMexSave Save = new RalmeMexSave(Text.UseSeparator, Text.UseTextWidth, Letter, Text.DocumentFactor, Preview);
			// The size is asked for before writing, so the assertion below checks that the
			// prediction matches the bytes actually written.
			long Size = Save.GetFileSize(Type);
			// Each save type takes its own memory form: type 0 GetMemoryLetter, type 1
			// GetMemory(false), and type 2 GetMemoryCompress.
			TDDrawTextLetterMemory Memory = Type == 0 ? Letter.GetMemoryLetter() : (Type == 1 ? Letter.GetMemory(false) : Letter.GetMemoryCompress());
			Assert.True(Save.Save(FilePath, Type, Memory));
			Assert.Equal(Size, new FileInfo(FilePath).Length);
			return FilePath;
		}

		// <summary>各形式で保存して読み込むと同じ文字、フォント、色、区切りと配置に戻ります</summary>
		[Fact]
		public void EachFormatRoundTrips()
		{
			RalmeMexControl Text = CreateFormatted();
			TDDrawTextLetterMemory Expected = Text.TextLetter.GetMemory(false);
			// Only types 1 and 2 are compared in full here; type 2 also carries a three-byte
			// preview so that the preview path is written and read back.
			foreach (int Type in new int[] { 1, 2 })
			{
				RalmeMexControl Loaded = TestWindow.CreateText();
				RalmeMexLoad Load = Loaded.LoadFile(Save(Text, Type, Type == 2 ? new byte[] { 1, 2, 3 } : null));
				Assert.Equal(0, Load.Error);
				Assert.Equal(TDDrawTextAlignment.Right, Load.Alignment);
				TDDrawTextLetterMemory Actual = Loaded.TextLetter.GetMemory(false);
				Assert.Equal(Expected.Memory, Actual.Memory);
				Assert.Equal(Expected.ColorArray, Actual.ColorArray);
				Assert.Equal(Expected.FontArray.Select(Font => Font.InfoString), Actual.FontArray.Select(Font => Font.InfoString));
			}

			// A document with one font and one colour is also saved as type 0 and type 2, and only
			// its plain text is compared after loading.
			RalmeMexControl Simple = TestWindow.CreateText();
			Simple.TextLetter.InsertText("one font\nand colour");
			RalmeMexControl Plain = TestWindow.CreateText();
			Assert.Equal(0, Plain.LoadFile(Save(Simple, 0, null)).Error);
			Assert.Equal("one font\nand colour", TestText.GetText(Plain.TextLetter));
			RalmeMexControl Compress = TestWindow.CreateText();
			Assert.Equal(0, Compress.LoadFile(Save(Simple, 2, null)).Error);
			Assert.Equal("one font\nand colour", TestText.GetText(Compress.TextLetter));
		}

		// <summary>ANSI と UTF-16 の文字列のファイルを読み込みます</summary>
		[Fact]
		public void OpensAnsiAndUtf16Text()
		{
			string AnsiPath = GetPath("Ansi.txt");
			File.WriteAllBytes(AnsiPath, Encoding.ASCII.GetBytes("Ansi\r\ntext"));
			RalmeMexControl Text = TestWindow.CreateText();
			Assert.Equal(0, Text.LoadFile(AnsiPath).Error);
			Assert.Equal("Ansi\ntext", TestText.GetText(Text.TextLetter));

			string WidePath = GetPath("Wide.txt");
			// GetBytes adds no byte order mark, so the loader must accept bare little-endian
			// UTF-16 and turn "\r\n" into "\n", as the assertion expects.
			File.WriteAllBytes(WidePath, Encoding.Unicode.GetBytes("Grüße\r\n"));
			Assert.Equal(0, Text.LoadFile(WidePath).Error);
			Assert.Equal("Grüße\n", TestText.GetText(Text.TextLetter));
		}

		// <summary>版 1 の見出しを書きます</summary>
		private static BinaryWriter WriteHeaderV1(string FilePath, byte Flags, string Letters)
		{
			BinaryWriter Writer = new BinaryWriter(File.Create(FilePath));
			// The header is the ASCII "TDTW", a version byte of 1, the alignment, the flags, and
			// the letter count as a 4-byte int. After them come a byte 1, the family name as a
			// length-prefixed string, a zero byte, and the size 24, which matches the Font(24)
			// whose name is written.
			Writer.Write(Encoding.ASCII.GetBytes("TDTW"));
			Writer.Write((byte)1);
			Writer.Write((byte)TDDrawTextAlignment.Center);
			Writer.Write(Flags);
			Writer.Write(Letters.Length);
			Writer.Write((byte)1);
			Writer.Write(FontFamilyName);
			Writer.Write((byte)0);
			Writer.Write(24f);
			return Writer;
		}

		// <summary>テストのフォント名です</summary>
		private static readonly string FontFamilyName = TestText.Font(24).Name;

		// <summary>版 1 の形式と圧縮形式のファイルを読み込みます</summary>
		[Fact]
		public void OpensVersion1Files()
		{
			string Letters = "ab\nba";
			string FormatPath = GetPath("V1.tdft");
			using (BinaryWriter Writer = WriteHeaderV1(FormatPath, 0, Letters))
			{
				// A count byte of 2 and two colours, which the test then expects to load as two
				// colours. After the UTF-16 letters, each letter gets three bytes, the third being
				// 1 for each 'b'.
				Writer.Write((byte)2);
				Writer.Write(0xFF000000);
				Writer.Write(0xFF00FF00);
				Writer.Write(Encoding.Unicode.GetBytes(Letters));
				foreach (char Letter in Letters)
					Writer.Write(new byte[] { 0, 0, (byte)(Letter == 'b' ? 1 : 0) });
			}
			RalmeMexControl Text = TestWindow.CreateText();
			RalmeMexLoad Load = Text.LoadFile(FormatPath);
			Assert.Equal(0, Load.Error);
			Assert.Equal(TDDrawTextAlignment.Center, Load.Alignment);
			Assert.Equal(Letters, TestText.GetText(Text.TextLetter));
			Assert.Equal(2, Text.TextLetter.ColorCount);
			Assert.True(Text.TextLetter.ColorList[1].HasColorUsed);

			string CompressPath = GetPath("V1.tdct");
			// The compressed body stores each distinct letter once, and letters refer to it by
			// index.
			char[] FontLetters = { '\n', 'a', 'b' };
			using (BinaryWriter Writer = WriteHeaderV1(CompressPath, 4, Letters))
			{
				Writer.Write(FontLetters.Length);
				Writer.Write(Encoding.Unicode.GetBytes(FontLetters));
				Writer.Write(2);
				Writer.Write(new byte[2]);
				Writer.Write((byte)1);
				Writer.Write(0xFF000000);
				byte[][] ArrayList =
				{
					TDDrawTextLetterMemory.PackArray(new int[] { 0, 1, 0, 0, 0 }, 3),
					new byte[0],
					new byte[0],
				};
				foreach (byte[] Array in ArrayList)
				{
					Writer.Write(Array.Length);
					Writer.Write(Array);
				}
				Writer.Write(3);
				// Each letter is mapped to its index in FontLetters, so "ab\nba" becomes [1, 2, 0,
				// 2, 1] before packing.
				byte[] LetterID = TDDrawTextLetterMemory.PackArray(Letters.Select(Letter => System.Array.IndexOf(FontLetters, Letter)).ToArray(), 2);
				Writer.Write(LetterID.Length);
				Writer.Write(LetterID);
			}
			Load = Text.LoadFile(CompressPath);
			Assert.Equal(0, Load.Error);
			Assert.Equal(Letters, TestText.GetText(Text.TextLetter));
			// Reads the memory byte at InfoSize, which this file's packed data is expected to set
			// to 1.
			Assert.Equal(1, Text.TextLetter.GetMemory(false).Memory[TDDrawTextLetterMemory.InfoSize]);
		}

		// <summary>壊れたファイルはエラーの番号を返し、文字列をそのままにします</summary>
		[Fact]
		public void BadFilesGiveTheirErrorAndKeepText()
		{
			RalmeMexControl Text = TestWindow.CreateText();
			Text.TextLetter.InsertText("kept");
			// The document holds "kept" before the failed loads, so the assertions show which
			// errors leave the earlier text in place.
			Assert.Equal(RalmeMexLoad.Error_Open, Text.LoadFile(GetPath("Missing.tdft")).Error);

			string FilePath = GetPath("Bad.tdft");
			File.WriteAllBytes(FilePath, new byte[0]);
			Assert.Equal(RalmeMexLoad.Error_NoText, Text.LoadFile(FilePath).Error);
			File.WriteAllBytes(FilePath, new byte[] { 1, 2, 3 });
			Assert.Equal(RalmeMexLoad.Error_NoText, Text.LoadFile(FilePath).Error);
			// Only the magic and a version byte the loader does not accept, so Error_Version is
			// reported before any further data would be read.
			File.WriteAllBytes(FilePath, Encoding.ASCII.GetBytes("TDTW\u0009"));
			Assert.Equal(RalmeMexLoad.Error_Version, Text.LoadFile(FilePath).Error);
			File.WriteAllBytes(FilePath, Encoding.ASCII.GetBytes("TDTW\u0002\u0007"));
			Assert.Equal(RalmeMexLoad.Error_Header, Text.LoadFile(FilePath).Error);

			using (BinaryWriter Writer = WriteHeaderV1(FilePath, 0, "a"))
			{
				Writer.Write((byte)1);
				// The single colour written here makes an otherwise valid version 1 file fail with
				// Error_Format.
				Writer.Write(0x80FFFFFF);
			}
			Assert.Equal(RalmeMexLoad.Error_Format, Text.LoadFile(FilePath).Error);

			using (BinaryWriter Writer = WriteHeaderV1(FilePath, 0, "a"))
			{
				// BinaryWriter.Write(string) writes a one-byte length and the UTF-8 bytes for a
				// short ASCII name, then come a zero byte and a 4-byte float. The step back is 6
				// plus the name length (for "Arial", 1 + 5 + 1 + 4 = 11), which puts the writer at
				// the name so it can be replaced.
				Writer.BaseStream.Position -= 6 + FontFamilyName.Length;
				Writer.Write("NoSuchFontFamilyAnywhere");
				Writer.Write((byte)0);
				Writer.Write(24f);
				Writer.Write((byte)1);
				Writer.Write(0xFF000000);
				Writer.Write(Encoding.Unicode.GetBytes("a"));
				Writer.Write(new byte[3]);
			}
			// With an unknown family the load still reports Error_Font and gives the missing name,
			// yet the file's text "a" takes the place of "kept".
			RalmeMexLoad Load = Text.LoadFile(FilePath);
			Assert.Equal(RalmeMexLoad.Error_Font, Load.Error);
			Assert.Equal("NoSuchFontFamilyAnywhere", Load.FontName);
			Assert.Equal("a", TestText.GetText(Text.TextLetter));

			Text.TextLetter.InsertText("b");
			// With at most one font allowed, loading the two-font document fails with
			// Error_FontMax and the text stays "ba".
			Text.FontCountMax = 1;
			Assert.Equal(RalmeMexLoad.Error_FontMax, Text.LoadFile(Save(CreateFormatted(), 1, null)).Error);
			Assert.Equal("ba", TestText.GetText(Text.TextLetter));
		}
	}
}
