/*
 * Reads typed values, strings and arrays from a read-only file through a UTF-8 BinaryReader
 * without letting exceptions escape. Every Get method goes through Run, which turns any exception
 * into HasError = true and the type's default value. Counted reads pass their count through
 * CheckCount first, so a count that would run past the end fails before any buffer is allocated.
 * Open must succeed before Position, Size, SetPosition or any read is used, because they all touch
 * the stream directly. This class only sets HasError and never clears it, so a caller can check it
 * once after a batch of reads.
 */
using System;
using System.IO;
using System.Text;

namespace IOSystem
{
	// <summary>ファイルから読み込みます</summary>
	public class IOBinaryReader
	{
		// <summary>ファイルのバッファの大きさです</summary>
		private int MyBufferSize;

		// <summary>読み込み元です</summary>
		private FileStream MyStream;

		// <summary>読み込みです</summary>
		private BinaryReader MyReader;

		// <summary>失敗があったかです</summary>
		public bool HasError;

		// <summary>位置を取得します</summary>
		public long Position
		{
			get { return MyStream.Position; }
		}

		// <summary>ファイルの長さを取得します</summary>
		public long Size
		{
			get { return MyStream.Length; }
		}

		// <summary>バッファの大きさを指定して作成します</summary>
		public IOBinaryReader(int BufferSize)
		{
			MyBufferSize = BufferSize;
		}

		// <summary>読み込みをします、失敗すると HasError を設定して既定の値を返します</summary>
		private T Run<T>(Func<BinaryReader, T> Read)
		{
			try
			{
				// Read gets the shared reader, and any exception from it, including end of stream
				// or a count that CheckCount rejects, is caught below.
				return Read(MyReader);
			}
			catch (Exception)
			{
				HasError = true;
				// A failed read returns default(T): 0, '\0', false, or null for strings and
				// arrays. The caller must check HasError to tell a real zero from a failure.
				return default(T);
			}
		}

		// <summary>残りの長さを超えない数を確かめます</summary>
		private int CheckCount(long Count, int Size)
		{
			// Count * Size is computed in long, so a large count cannot overflow, and negative
			// counts are rejected. For example, Count 10 with Size 2 and 15 bytes left gives 20 >
			// 15 and throws, which Run turns into HasError.
			if (Count < 0 || Count * Size > MyStream.Length - MyStream.Position)
				throw new EndOfStreamException();
			return (int)Count;
		}

		// <summary>ファイルを開きます</summary>
		public bool Open(string FilePath)
		{
			try
			{
				// FileShare.Read lets other readers open the same file at the same time, and
				// MyBufferSize becomes the FileStream buffer size.
				MyStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read, MyBufferSize);
				MyReader = new BinaryReader(MyStream, Encoding.UTF8);
				return true;
			}
			catch (Exception)
			{
				// On failure MyStream and MyReader keep their previous values, and only HasError
				// records the failure.
				HasError = true;
				return false;
			}
		}

		// <summary>ファイルを閉じます</summary>
		public void Close()
		{
			// Closing the BinaryReader also closes the FileStream under it.
			if (MyReader != null)
				MyReader.Close();
		}

		// <summary>位置を移動します、ファイルの外なら失敗します</summary>
		public bool SetPosition(long Position)
		{
			// Position equal to Length is allowed and leaves the reader at end of file. Anything
			// outside 0..Length sets HasError instead of throwing.
			if (Position < 0 || Position > MyStream.Length)
			{
				HasError = true;
				return false;
			}
			MyStream.Position = Position;
			return true;
		}

		// <summary>8 ビットの値を読み込みます</summary>
		public byte GetUInt8() { return Run(Reader => Reader.ReadByte()); }

		// <summary>32 ビットの値を読み込みます</summary>
		public int GetInt32() { return Run(Reader => Reader.ReadInt32()); }

		// <summary>符号なし 32 ビットの値を読み込みます</summary>
		public uint GetUInt32() { return Run(Reader => Reader.ReadUInt32()); }

		// <summary>単精度の値を読み込みます</summary>
		public float GetSingle() { return Run(Reader => Reader.ReadSingle()); }

		// <summary>倍精度の値を読み込みます</summary>
		public double GetDouble() { return Run(Reader => Reader.ReadDouble()); }

		// <summary>UTF-16 の 1 文字を読み込みます</summary>
		public char GetWChar() { return Run(Reader => (char)Reader.ReadUInt16()); }

		// <summary>長さの付いた文字列を読み込みます</summary>
		public string GetString() { return Run(Reader => Reader.ReadString()); }

		// <summary>4 文字の ASCII 文字列を読み込みます</summary>
		public string GetStringFourChar() { return Run(Reader => Encoding.ASCII.GetString(Reader.ReadBytes(CheckCount(4, 1)))); }

		// <summary>長さを指定して ANSI の文字列を読み込みます</summary>
		public string GetStringChar(int Count) { return Run(Reader => Encoding.Default.GetString(Reader.ReadBytes(CheckCount(Count, 1)))); }

		// <summary>長さを指定して UTF-16 の文字列を読み込みます</summary>
		public string GetStringWChar(int Count) { return Run(Reader => Encoding.Unicode.GetString(Reader.ReadBytes(CheckCount(Count, 2) * 2))); }

		// <summary>長さを指定して UTF-16 の文字の配列を読み込みます</summary>
		public char[] GetWCharArray(int Count) { return Run(Reader => Encoding.Unicode.GetChars(Reader.ReadBytes(CheckCount(Count, 2) * 2))); }

		// <summary>長さの付いた UTF-16 の文字の配列を読み込みます</summary>
		public char[] GetWCharArray() { return Run(Reader => GetWCharArray(Reader.ReadInt32())); }

		// <summary>長さを指定してバイト配列を読み込みます</summary>
		public byte[] GetByteArray(int Count) { return Run(Reader => Reader.ReadBytes(CheckCount(Count, 1))); }

		// <summary>長さの付いたバイト配列を読み込みます</summary>
		public byte[] GetByteArray() { return Run(Reader => GetByteArray(Reader.ReadInt32())); }

		// <summary>メモリの一部に読み込みます</summary>
		public bool GetMemory(byte[] Memory, int Index, int Count) { return Run(Reader => Reader.Read(Memory, Index, CheckCount(Count, 1)) == Count); }
	}
}
