namespace ZennoVik.Purchasing
{
	/// <summary>
	/// 商品種別
	/// </summary>
	public enum ProductType
	{
		/// <summary>
		/// Purchase kinds are distinguished by whether the item is used up or renews.
		/// </summary>
		Consumable,						// 消費型商品
		NonConsumable,					// 非消費型商品
		Subscription					// 定期購入商品
	}
}
