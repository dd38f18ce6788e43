/// <summary>
/// Holds fixed Chinese texts for purchase outcomes: success, failure, resumed and finished
/// transactions, server errors and a points exchange. The two error-with-code strings are composite
/// format strings with slots {0}, {1} and {2}, so string.Format must be given three arguments for
/// them.
/// </summary>
static public class DialogConstants
{
	public static readonly string PURCHASE__BUYPRODUCT_SUCCESS			= "感謝您的購買！";
	public static readonly string PURCHASE__BUYPRODUCT_FAIL				= "無法購買";
	public static readonly string PURCHASE__TRANSACTION_RESUME			= "正在執行尚未完成的處理。\n請稍後。";
	public static readonly string PURCHASE__TRANSACTION_FINISH			= "購買處理已完成。";
	public static readonly string PURCHASE__TRANSACTION_ERROR_WITH_CODE	= "購買處理上發生了錯誤。\n請附上以下的錯誤代碼\n至「其他」中詢問客服。\n" +
																		"錯誤代碼:{0}-{1}-{2}";
	public static readonly string PURCHASE__TRANSACTION_ERROR_WITH_CODE_SHOP	= "可能在購買處理上發生了錯誤。\n如果持續進行遊戲一段時間後，購買處理尚未完成時，\n請附上以下的錯誤代碼\n至「其他」中詢問客服。\n" +
																		 "錯誤代碼:{0}-{1}-{2}";
	public static readonly string PURCHASE__TRANSACTION_ERROR_SERVER	= "在購買處理上發生錯誤。\n" +
																		"至「其他」中詢問客服。";
	public static readonly string PURCHASE__TRANSACTION_FINISH_PLAYPOINT = "使用Google Play Points交換商品。\n" +
																		"交換的道具\n將會配送至禮物箱中。";
}
