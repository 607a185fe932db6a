using System;
using System.Collections.Generic;
using System.Linq;
using TDDraw;

namespace RalmeMex
{
	/// <summary>
	/// TDFontTextLetterRestore(文字復原類別)
	/// </summary>
	public class TDFontTextLetterRestore
	{
		/// <summary>
		/// 目前大小
		/// </summary>
		private long MySize;
		/// <summary>
		/// 最大大小
		/// </summary>
		private long MyMaxSize;
		/// <summary>
		/// 刪除數
		/// </summary>
		private int MyDeleteCount;
		/// <summary>
		/// 最大數
		/// </summary>
		private int MyMaxCount;
		/// <summary>
		/// 復原列表
		/// </summary>
		private List<ITDFontTextLetterRestore> MyBackwardList;
		/// <summary>
		/// 前一步列表
		/// </summary>
		private List<ITDFontTextLetterRestore> MyForwardList;

		/// <summary>
		/// 資料參考
		/// </summary>
		public bool HasBackward { get { if (MyBackwardList.Count != 0) { return true; } return false; } }
		/// <summary>
		/// 資料參考
		/// </summary>
		public bool HasForward { get { if (MyForwardList.Count != 0) { return true; } return false; } }
		/// <summary>
		/// 目前使用大小
		/// </summary>
		public long Size { get { return MySize; } }
		/// <summary>
		/// 最大使用大小
		/// </summary>
		public long MaxSize { get { return MyMaxSize; } set { MyMaxSize = value; } }
		/// <summary>
		/// 最大物件個數
		/// </summary>
		public int MaxCount {
			get { return MyMaxCount; }
			set {
				if (value < 1) { // 最小值
					value = 1;
				}
				// This keeps DeleteCount no larger than MaxCount, so that trimming a full backward
				// list never removes more items than the list holds.
				if (MyDeleteCount > value) {
					MyDeleteCount = value;
				}
				MyMaxCount = value;
			}
		}
		/// <summary>
		/// 刪除數
		/// </summary>
		public int DeleteCount {
			get { return MyDeleteCount; }
			set {
				if (value < 1) { // 最小值
					value = 1;
				}
				// This raises MaxCount to match instead of refusing the value, keeping the rule
				// that DeleteCount never exceeds MaxCount.
				if (MyMaxCount < value) {
					MyMaxCount = value;
				}
				MyDeleteCount = value;
			}
		}

		/// <summary>
		/// 建構函數
		/// </summary>
		public TDFontTextLetterRestore()
		{
			MyBackwardList = new List<ITDFontTextLetterRestore>();
			MyForwardList = new List<ITDFontTextLetterRestore>();
			// Defaults: about 100 million estimated bytes, 1000 steps, and 100 oldest steps
			// dropped at once whenever the step cap is reached.
			MyMaxSize = 100000000;
			MyMaxCount = 1000;
			MyDeleteCount = 100;
		}

		/// <summary>
		/// 清除前進步驟列表
		/// </summary>
		private void ClearForwardList()
		{
			// Forward steps still count toward MySize, so their sizes must be subtracted before
			// the list is emptied or the memory total drifts upward.
			if (MyForwardList.Count == 0) { return; }
			foreach (ITDFontTextLetterRestore Item in MyForwardList) {
				MySize -= Item.Size;
			}
			MyForwardList.Clear();
		}
		/// <summary>
		/// 在復原列表中加入項目
		/// </summary>
		/// <param name="Item">資料參考</param>
		private void AddBackward(ITDFontTextLetterRestore Item)
		{
			// Trimming happens before the new item is added, so the list can reach MaxCount. With
			// 1000 steps and DeleteCount 100, the next add leaves 901.
			if (MyBackwardList.Count >= MyMaxCount) { // 數量超過最大值
				for (int Loop = 0; Loop < MyDeleteCount; Loop++) { // 減少數量
					MySize -= MyBackwardList[Loop].Size;
				}
				MyBackwardList.RemoveRange(0, MyDeleteCount);
			}
			// This check uses the total before adding the new item, so one large item can push
			// MySize past MaxSize until the next add. Forward steps count in MySize but are never
			// dropped here, so the loop can empty the backward list and still stay over the cap.
			if (MySize >= MyMaxSize) { // 目前大小超過最大值
				int Index = 0;
				while (MySize >= MyMaxSize && Index < MyBackwardList.Count) { // 減少數量
					MySize -= MyBackwardList[Index++].Size;
				}
				MyBackwardList.RemoveRange(0, Index);
			}
			// The total is raised only after trimming, so the new item itself is never dropped by
			// this call.
			MySize += Item.Size;
			MyBackwardList.Add(Item);
		}

		/// <summary>
		/// 清除
		/// </summary>
		public void Clear()
		{
			MyBackwardList.Clear();
			MyForwardList.Clear();
			// MySize must be reset here because both lists are emptied without subtracting item
			// sizes.
			MySize = 0;
		}
		/// <summary>
		/// 新增插入文件變更類別
		/// </summary>
		/// <param name="Index">資料參照</param>
		/// <param name="Text">資料參照</param>
		/// <param name="InfoArray">資料參照</param>
		/// <param name="SizeArray">資料參照</param>
		public void AddInsertText(int Index, string Text, byte[] InfoArray, short[] SizeArray)
		{
			// A new edit always drops every redo step first, so redo only follows a run of undo
			// calls with no edit in between.
			ClearForwardList();
			AddBackward(new TDFontTextLetterRestoreInsertText(Index, Text, InfoArray, SizeArray));
		}
		/// <summary>
		/// 新增插入字形包變更類別
		/// </summary>
		/// <param name="Font">資料參照</param>
		/// <param name="OldFont">資料參照</param>
		/// <param name="FontIndex">資料參照</param>
		public void AddInsertFont(TDDrawFont Font, TDDrawFont OldFont, int FontIndex)
		{
			ClearForwardList();
			AddBackward(new TDFontTextLetterRestoreInsertFont(Font, OldFont, FontIndex));
		}
		/// <summary>
		/// 新增插入顏色變更類別
		/// </summary>
		/// <param name="Color">資料參照</param>
		/// <param name="OldColor">資料參照</param>
		/// <param name="ColorIndex">資料參照</param>
		public void AddInsertColor(uint Color, uint OldColor, int ColorIndex)
		{
			ClearForwardList();
			AddBackward(new TDFontTextLetterRestoreInsertColor(Color, OldColor, ColorIndex));
		}
		/// <summary>
		/// 新增複數插入字形包與顏色變更類別
		/// </summary>
		/// <param name="FontArray">資料參照</param>
		/// <param name="FontIndexArray">資料參照</param>
		/// <param name="ColorArray">資料參照</param>
		/// <param name="ColorIndexArray">資料參照</param>
		public void AddInsertFontColor(TDDrawFont[] FontArray, int[] FontIndexArray, uint[] ColorArray, int[] ColorIndexArray)
		{
			ClearForwardList();
			AddBackward(new TDFontTextLetterRestoreInsertFontColor(FontArray, FontIndexArray, ColorArray, ColorIndexArray));
		}
		/// <summary>
		/// 新增清除text文件變更類別
		/// </summary>
		/// <param name="Index">資料參照</param>
		/// <param name="Text">資料參照</param>
		/// <param name="InfoArray">資料參照</param>
		/// <param name="SizeArray">資料參照</param>
		public void AddRemoveText(int Index, string Text, byte[] InfoArray, short[] SizeArray)
		{
			ClearForwardList();
			AddBackward(new TDFontTextLetterRestoreRemoveText(Index, Text, InfoArray, SizeArray));
		}
		/// <summary>
		/// 新增清除字形包變更類別
		/// </summary>
		/// <param name="Font">資料參照</param>
		/// <param name="FontIndex">資料參照</param>
		public void AddRemoveFont(TDDrawFont Font, int FontIndex)
		{
			ClearForwardList();
			AddBackward(new TDFontTextLetterRestoreRemoveFont(Font, FontIndex));
		}
		/// <summary>
		/// 新增清除顏色變更類別
		/// </summary>
		/// <param name="Color">資料參照</param>
		/// <param name="ColorIndex">資料參照</param>
		public void AddRemoveColor(uint Color, int ColorIndex)
		{
			ClearForwardList();
			AddBackward(new TDFontTextLetterRestoreRemoveColor(Color, ColorIndex));
		}
		/// <summary>
		/// 新增修改複數字形包變更類別
		/// </summary>
		/// <param name="FontIndex">資料參照</param>
		/// <param name="Index">資料參照</param>
		/// <param name="Count">資料參照</param>
		/// <param name="InfoArray">資料參照</param>
		/// <param name="SizeArray">資料參照</param>
		public void AddChangedFont(int FontIndex, int Index, int Count, byte[] InfoArray, short[] SizeArray)
		{
			ClearForwardList();
			AddBackward(new TDFontTextLetterRestoreChangedFont(FontIndex, Index, Count, InfoArray, SizeArray));
		}
		/// <summary>
		/// 新增修改複數顏色變更類別
		/// </summary>
		/// <param name="ColorIndex">資料參照</param>
		/// <param name="Index">資料參照</param>
		/// <param name="Count">資料參照</param>
		/// <param name="InfoArray">資料參照</param>
		public void AddChangedColor(int ColorIndex, int Index, int Count, byte[] InfoArray)
		{
			ClearForwardList();
			AddBackward(new TDFontTextLetterRestoreChangedColor(ColorIndex, Index, Count, InfoArray));
		}
		/// <summary>
		/// 取得復原物件
		/// </summary>
		/// <returns>回傳結果</returns>
		public ITDFontTextLetterRestore GetBackwardItem()
		{
			// Returns null when there is nothing to undo. The step moves to the forward list with
			// its size still counted, so MySize does not change.
			int Index = MyBackwardList.Count - 1;
			if (Index < 0) { return null; }
			ITDFontTextLetterRestore Item = MyBackwardList[Index];
			MyBackwardList.RemoveAt(Index);
			MyForwardList.Add(Item);
			return Item;
		}
		/// <summary>
		/// 取得前進物件
		/// </summary>
		/// <returns>回傳結果</returns>
		public ITDFontTextLetterRestore GetForwardItem()
		{
			// Returns null when there is nothing to redo. The step goes straight back onto the
			// backward list without the count or size trimming of AddBackward, so redo can push
			// the list over MaxCount.
			int Index = MyForwardList.Count - 1;
			if (Index < 0) { return null; }
			ITDFontTextLetterRestore Item = MyForwardList[Index];
			MyForwardList.RemoveAt(Index);
			MyBackwardList.Add(Item);
			return Item;
		}
	}
}
