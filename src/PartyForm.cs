/// <summary>
/// One saved team set: card numbers per slot, -1 for an empty slot.
/// </summary>
public class PartyForm
{
	public long[] mainForm = new long[] { -1, -1, -1, -1 };
	public long[] subForm = new long[] { -1, -1 };
	public long[] supMainForm = new long[] { -1, -1, -1, -1 };
	public long[] supSubForm = new long[] { -1, -1 };
	public int heroForm;

	public PartyForm DeepCopy()
	{
		PartyForm copy = (PartyForm)MemberwiseClone();
		copy.mainForm = (long[])mainForm.Clone();
		copy.subForm = (long[])subForm.Clone();
		copy.supMainForm = (long[])supMainForm.Clone();
		copy.supSubForm = (long[])supSubForm.Clone();
		return copy;
	}
}
