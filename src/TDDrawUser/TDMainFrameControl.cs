using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	// <summary>ツールバーの項目です</summary>
	public class TDMainToolItem
	{
		// <summary>押されている状態です</summary>
		public bool Select;

		// <summary>使えるかです</summary>
		public bool Enabled = true;
	}

	// <summary>プログラムの情報です</summary>
	public class TDMainInfoArgs
	{
		// <summary>プログラムの名前です</summary>
		public string ProgramName;

		// <summary>プログラムの ID です</summary>
		public string ProgramID;

		// <summary>ファイルの形式の名前、拡張子と説明です</summary>
		public List<string[]> FileExtensionList = new List<string[]>();

		// <summary>プログラムの名前と ID を設定します</summary>
		public void AddProgramInfo(string Name, string ID)
		{
			ProgramName = Name;
			ProgramID = ID;
		}

		// <summary>ファイルの形式を追加します</summary>
		public void AddFileExtension(string Name, string Extension, string Text)
		{
			FileExtensionList.Add(new string[] { Name, Extension, Text });
		}
	}

	// <summary>ツールバー、メインコントロールと分割のコントロールを持つフレームです</summary>
	public class TDMainFrameControl : TDDrawControl
	{
		// <summary>欄のクリックのハンドルです</summary>
		public delegate void ClickHandle(bool Down, TDWindowFieldType FieldType);

		// <summary>ツールのクリックのハンドルです</summary>
		public delegate void ToolClickHandle(bool Down, TDMainToolItem Item, int ID);

		// <summary>最初の表示のハンドルです</summary>
		public delegate void OpenHandle();

		// <summary>欄のクリック</summary>
		public event ClickHandle ClickEvent;

		// <summary>ツールのクリック</summary>
		public event ToolClickHandle ToolClickEvent;

		// <summary>最初の表示</summary>
		public event OpenHandle OpenEvent;

		// <summary>プログラムの情報です</summary>
		public TDMainInfoArgs InfoArgs = new TDMainInfoArgs();

		// <summary>適用のボタンを使うかです</summary>
		public bool UseButtonApply;

		// <summary>最小化のボタンを使うかです</summary>
		public bool UseButtonMinimum;

		// <summary>ツールの記号の画像です</summary>
		public TDDrawImage ToolImage;

		// <summary>ツールの記号のサイズです</summary>
		public Size ToolImageSize;

		// <summary>プログラムの画像です</summary>
		public TDDrawImage MainImage;

		// <summary>プログラムの画像の配置です</summary>
		public TDDrawMode MainImageMode;

		// <summary>分割のコントロールの最小サイズです</summary>
		public Size SpliterMinimumSize;

		// <summary>分割の割合です</summary>
		public double SpliterFactor;

		// <summary>最後の分割の割合です</summary>
		public double SpliterFactorLast;

		// <summary>分割のコントロールのスクロールの最大の幅です</summary>
		public int ScrollSpliterMaxX;

		// <summary>分割のコントロールのスクロールの最大の高さです</summary>
		public int ScrollSpliterMaxY;

		// <summary>メインコントロールです</summary>
		public TDDrawControl MainControl;

		// <summary>分割のコントロールです</summary>
		public Control SpliterControl;

		// <summary>使う欄とツールバーの高さを指定して作成します</summary>
		public TDMainFrameControl(bool UseTool, bool UseSpliter, bool UseScrollX, bool UseScrollY, int SpliterWidth)
		{
		}

		// <summary>記号のボタンを追加します</summary>
		public TDMainToolItem AddToolImageButton(bool Enabled, bool UseSelect, int ImageIndex, int ID, string TipText)
		{
			throw new NotImplementedException();
		}

		// <summary>グループの中で 1 つだけ押されるボタンを追加します</summary>
		public TDMainToolItem AddToolImageGroupButton(int ImageIndex, int ID, int GroupID, string TipText)
		{
			throw new NotImplementedException();
		}

		// <summary>記号と文字のボタンを追加します</summary>
		public TDMainToolItem AddToolImageTextButton(bool Enabled, bool UseSelect, int ImageIndex, int ID, string Text, uint TextColor, string TipText)
		{
			throw new NotImplementedException();
		}

		// <summary>隙間を追加します</summary>
		public void AddToolEmpty()
		{
			throw new NotImplementedException();
		}

		// <summary>グループの中のボタンを押された状態にします</summary>
		public void SelectGroupButton(int ID, int GroupID)
		{
			throw new NotImplementedException();
		}

		// <summary>ツールバーのツールチップを更新します</summary>
		public void UpdateToolClip()
		{
			throw new NotImplementedException();
		}
	}

	// <summary>フレームのメインコントロールのスクロールです</summary>
	public class TDMainScroll
	{
		// <summary>フレームを指定して作成します</summary>
		public TDMainScroll(TDMainFrameControl Frame)
		{
		}

		// <summary>横の位置です</summary>
		public int PosX
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		// <summary>縦の位置です</summary>
		public int PosY
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		// <summary>内容の幅です</summary>
		public int MaxX
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		// <summary>内容の高さです</summary>
		public int MaxY
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		// <summary>範囲の外にマウスがある間、自動スクロールします</summary>
		public void AutoRun(int X, int Y, int Width, int Height, Point Location, int Step, int Interval)
		{
			throw new NotImplementedException();
		}

		// <summary>自動スクロールを止めます</summary>
		public void AutoStop()
		{
			throw new NotImplementedException();
		}
	}
}
