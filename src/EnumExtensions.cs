/// <summary>
/// Enumの拡張メソッドを提供するクラス
/// </summary>
public static class EnumExtensions
{
	/// <summary>
	/// 指定したビットフィールドが設定されているかを判断する
	/// </summary>
	/// <param name="self">現在の列挙型インスタンス</param>
	/// <param name="flag">調べるビットフィールド</param>
	/// <returns>現在のインスタンスに、指定したビットフィールドが設定されている場合はtrue。それ以外はfalse</returns>
	public static bool HasFlag (this System.Enum self, System.Enum flag)
	{
		//nullチェック不要(nullだとExtensionメソッド自体が呼べないため)
		//型チェック
		if (self.GetType () != flag.GetType ())
		{
			// Enums of different types have unrelated bit meanings, so mixing them throws.
			throw new System.ArgumentException ("flag の型が、現在のインスタンスの型と異なっています。");
		}

		//64bitに変換
		ulong self64 = System.Convert.ToUInt64 (self);
		// Widening to ulong covers any underlying integer type. A flag of zero always yields true,
		// since x & 0 equals 0.
		ulong flag64 = System.Convert.ToUInt64 (flag);

		//ビットフィールドの判定
		return (self64 & flag64) == flag64;
	}
}
