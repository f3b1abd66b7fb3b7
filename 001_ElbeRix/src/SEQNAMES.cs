/// <summary>
/// One bank of seq_labels.ncenames. Only the cell bank name is read; the texture-index and palette
/// names of the banks with extended colour are not kept.
/// </summary>
public class SEQNAMES
{
	public string seq_name;

	public SEQNAMES(string seq_name, string texidx_name, string colorplte_name)
	{
		this.seq_name = seq_name;
	}
}
