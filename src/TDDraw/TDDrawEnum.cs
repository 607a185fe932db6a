/*
 * Small enums for text alignment, image placement and why keyboard focus was lost;
 * TDDrawTextAlignment is stored in a byte with fixed values 0 to 3.
 */
namespace TDDraw
{
	// <summary>文字の配置です</summary>
	public enum TDDrawTextAlignment : byte
	{
		Left = 0,
		Center = 1,
		Right = 2,
		Justified = 3,
	}

	// <summary>画像の配置です</summary>
	public enum TDDrawMode
	{
		Center,
		Bottom,
	}

	// <summary>キーボードの入力が使えなくなった理由です</summary>
	public enum TDDrawMessageLostFocus
	{
		// <summary>他のコントロールに移りました</summary>
		Change,
		// <summary>ウィンドウが非アクティブになりました</summary>
		Show,
	}
}
