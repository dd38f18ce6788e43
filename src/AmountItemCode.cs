/// <summary>
/// How many of an item a use from the item list takes.
/// </summary>
public enum AmountItemCode
{
	RECOVER_HALF_AMOUNT = 1,
}
