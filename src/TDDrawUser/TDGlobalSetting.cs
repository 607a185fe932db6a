/*
 * Holds the screen zoom factor and the program-wide settings, and scales pixel sizes by that
 * factor. The factor is read once from the screen DPI when the class is first used. LoadValues
 * reads the settings file into the three properties, and SaveValues writes them back. The Zoom
 * methods turn unscaled sizes, rectangles, padding and images into sizes fitted to the screen.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	// <summary>画面の倍率とプログラム全体の設定です</summary>
	public static class TDGlobalSetting
	{
		// <summary>全体の設定のモジュール名です</summary>
		private const string ModuleName = "TDGlobalSetting";

		// <summary>画面の倍率です</summary>
		private static double MyZoomFactor = GetScreenFactor();

		// <summary>設定と言語のファイルのフォルダーを取得します</summary>
		public static string FolderPath
		{
			// Settings and language files share this folder under the user's roaming application
			// data.
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalmeMex"); }
		}

		// <summary>設定のファイルのパスを取得します</summary>
		public static string SettingFilePath
		{
			get { return Path.Combine(FolderPath, "Setting.txt"); }
		}

		// <summary>画面の倍率を取得します</summary>
		public static double ZoomFactor
		{
			get { return MyZoomFactor; }
		}

		// <summary>表示する言語を取得します</summary>
		public static string DisplayISOLanguage { get; private set; }

		// <summary>開始時にプログラムの情報を表示するかを取得します</summary>
		public static bool ShowWindow { get; private set; }

		// <summary>プログラムの情報の後に閉じるかを取得します</summary>
		public static bool UseRestart { get; private set; }

		// <summary>画面の DPI から倍率を返します</summary>
		private static double GetScreenFactor()
		{
			// 96 DPI counts as factor 1, so 144 DPI gives 1.5. Any DPI below 96 is held at 1, so
			// layouts are never shrunk.
			using (Graphics Draw = Graphics.FromHwnd(IntPtr.Zero))
				return Math.Max(1, Draw.DpiX / 96.0);
		}

		// <summary>全体の値とモジュールの設定を読み込みます</summary>
		public static void LoadValues()
		{
			// The file is loaded before the module is read, so the values come from the file just
			// read.
			TDSetting.Load(SettingFilePath);
			TDSetting Setting = TDSetting.GetModuleAlways(ModuleName);
			DisplayISOLanguage = Setting.GetString("DisplayISOLanguage", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
			ShowWindow = Setting.GetBoolean("ShowWindow", false);
			UseRestart = Setting.GetBoolean("UseRestart", false);
		}

		// <summary>全体の値とモジュールの設定を書き込みます</summary>
		public static void SaveValues()
		{
			TDSetting Setting = TDSetting.GetModuleAlways(ModuleName);
			Setting.SetString("DisplayISOLanguage", DisplayISOLanguage);
			Setting.SetBoolean("ShowWindow", ShowWindow);
			Setting.SetBoolean("UseRestart", UseRestart);
			// The setters are private and only LoadValues assigns them, so this writes back the
			// values that were loaded.
			TDSetting.Save(SettingFilePath);
		}

		// <summary>倍率を掛けた整数を返します</summary>
		public static int ZoomInt32(int Value)
		{
			// Math.Round rounds midpoints to even. At factor 1.5, 15 gives 22.5, which rounds to
			// 22, and 5 gives 7.5, which rounds to 8.
			return (int)Math.Round(Value * MyZoomFactor);
		}

		// <summary>倍率を掛けて切り捨てた整数を返します</summary>
		public static int ZoomInt32Min(int Value)
		{
			// Truncates instead of rounding. At factor 1.5, 5 gives 7 here but 8 from ZoomInt32.
			return (int)(Value * MyZoomFactor);
		}

		// <summary>倍率を掛けたサイズを返します</summary>
		public static Size ZoomSize(int Width, int Height)
		{
			return new Size(ZoomInt32(Width), ZoomInt32(Height));
		}

		// <summary>倍率を掛けた四角形を返します</summary>
		public static Rectangle ZoomRectangle(int X, int Y, int Width, int Height)
		{
			return new Rectangle(ZoomInt32(X), ZoomInt32(Y), ZoomInt32(Width), ZoomInt32(Height));
		}

		// <summary>倍率を掛けた余白を返します</summary>
		public static Padding ZoomPadding(int Left, int Top, int Right, int Bottom)
		{
			return new Padding(ZoomInt32(Left), ZoomInt32(Top), ZoomInt32(Right), ZoomInt32(Bottom));
		}

		// <summary>倍率に合う画像を選び、1 つ分の高さが倍率を掛けた Height になる画像を返します</summary>
		public static TDDrawImage ZoomImage(Bitmap Small, Bitmap Middle, Bitmap Large, int Width, int Height)
		{
			// Below 1.25 the small bitmap is used, from 1.25 to below 1.75 the middle one, and
			// from 1.75 up the large one.
			Bitmap Source = MyZoomFactor < 1.25 ? Small : (MyZoomFactor < 1.75 ? Middle : Large);
			int SetHeight = ZoomInt32(Height);
			// The width keeps the source aspect ratio. Multiplying before dividing keeps integer
			// precision. For example, a 64×16 source with Height 16 at factor 1.5 gives height 24
			// and width 64*24/16 = 96.
			return new TDDrawImage(Source, Source.Width * SetHeight / Source.Height, SetHeight);
		}
	}
}
