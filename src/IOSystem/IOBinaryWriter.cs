/*
 * Writes typed values through a UTF-8 BinaryWriter, either into a real file after Create or into a
 * MemoryStream before it. The same write sequence can therefore be run once just to learn its
 * Size. Each Set method goes through Run, which turns any exception into HasError = true and a
 * false result. Size remembers the furthest point reached, including a seek past the end, and
 * Close reports false if any earlier write failed.
 */
using System;
using System.IO;
using System.Text;

namespace IOSystem
{
	// <summary>ファイルに書き込みます、ファイルが無ければ書き込む長さだけを数えます</summary>
	public class IOBinaryWriter
	{
		// <summary>ファイルのバッファの大きさです</summary>
		private int MyBufferSize;

		// <summary>書き込み先です</summary>
		private Stream MyStream;

		// <summary>書き込みです</summary>
		private BinaryWriter MyWriter;

		// <summary>作成したファイルのパスです</summary>
		private string MyFilePath;

		// <summary>書き込んだ長さです</summary>
		private long MySize;

		// <summary>失敗があったかです</summary>
		public bool HasError;

		// <summary>位置を取得します</summary>
		public long Position
		{
			get { return MyStream.Position; }
		}

		// <summary>長さを取得します、終わりの先に移動した位置も数えます</summary>
		public long Size
		{
			// MySize holds the largest size saved by SetPosition. Taking the maximum with Length
			// and Position also counts a seek past the end that has no write after it: with Length
			// 10, SetPosition(20) gives Size 20.
			get { return Math.Max(MySize, Math.Max(MyStream.Length, MyStream.Position)); }
		}

		// <summary>バッファの大きさを指定して、長さを数える書き込みを作成します</summary>
		public IOBinaryWriter(int BufferSize)
		{
			MyBufferSize = BufferSize;
			// Starting on a MemoryStream lets writes work before Create; until then they only
			// build up a length in memory.
			Open(new MemoryStream());
		}

		// <summary>書き込み先を開きます</summary>
		private void Open(Stream Stream)
		{
			MyStream = Stream;
			MyWriter = new BinaryWriter(Stream, Encoding.UTF8);
			// MySize restarts at zero for each new target, so after Create the measured length no
			// longer counts.
			MySize = 0;
		}

		// <summary>書き込みをします、失敗すると HasError を設定します</summary>
		private bool Run(Action<BinaryWriter> Write)
		{
			try
			{
				Write(MyWriter);
				return true;
			}
			catch (Exception)
			{
				HasError = true;
				return false;
			}
		}

		// <summary>ファイルを作成します</summary>
		public bool Create(string FilePath)
		{
			try
			{
				// FileMode.Create truncates an existing file, and FileShare.None keeps others from
				// opening it while it is written.
				Open(new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.None, MyBufferSize));
				// The path is stored only after the stream opened, so Delete does nothing if no
				// Create has succeeded.
				MyFilePath = FilePath;
				return true;
			}
			catch (Exception)
			{
				HasError = true;
				return false;
			}
		}

		// <summary>ファイルを閉じます</summary>
		public bool Close()
		{
			// Close succeeds only if closing itself worked and no earlier write had set HasError.
			return Run(Writer => Writer.Close()) && HasError == false;
		}

		// <summary>ファイルを閉じて削除します</summary>
		public void Delete()
		{
			// With only the measuring MemoryStream there is no file, so there is nothing to
			// delete.
			if (MyFilePath == null)
				return;
			MyWriter.Close();
			File.Delete(MyFilePath);
		}

		// <summary>位置を移動します、終わりの先でもかまいません</summary>
		public bool SetPosition(long Position)
		{
			// The size is saved before moving. After a later move back, Length and Position alone
			// would forget a seek that went past the end without writing.
			MySize = Size;
			return Run(Writer => MyStream.Position = Position);
		}

		// <summary>8 ビットの値を書き込みます</summary>
		public bool SetUInt8(byte Value) { return Run(Writer => Writer.Write(Value)); }

		// <summary>32 ビットの値を書き込みます</summary>
		public bool SetInt32(int Value) { return Run(Writer => Writer.Write(Value)); }

		// <summary>符号なし 32 ビットの値を書き込みます</summary>
		public bool SetUInt32(uint Value) { return Run(Writer => Writer.Write(Value)); }

		// <summary>単精度の値を書き込みます</summary>
		public bool SetSingle(float Value) { return Run(Writer => Writer.Write(Value)); }

		// <summary>倍精度の値を書き込みます</summary>
		public bool SetDouble(double Value) { return Run(Writer => Writer.Write(Value)); }

		// <summary>UTF-16 の 1 文字を書き込みます</summary>
		public bool SetWChar(char Value) { return Run(Writer => Writer.Write((ushort)Value)); }

		// <summary>長さの付いた文字列を書き込みます</summary>
		public bool SetString(string Value) { return Run(Writer => Writer.Write(Value)); }

		// <summary>4 文字の ASCII 文字列を書き込みます</summary>
		public bool SetStringFourChar(string Value) { return Run(Writer => Writer.Write(Encoding.ASCII.GetBytes(Value), 0, 4)); }

		// <summary>長さの付いた UTF-16 の文字の配列を書き込みます</summary>
		public bool SetWCharArray(char[] Value) { return Run(Writer => { Writer.Write(Value.Length); Writer.Write(Encoding.Unicode.GetBytes(Value)); }); }

		// <summary>長さの付いたバイト配列を書き込みます</summary>
		public bool SetByteArray(byte[] Value) { return Run(Writer => { Writer.Write(Value.Length); Writer.Write(Value); }); }

		// <summary>メモリの一部を書き込みます</summary>
		public bool SetMemory(byte[] Memory, int Index, int Count) { return Run(Writer => Writer.Write(Memory, Index, Count)); }
	}
}
