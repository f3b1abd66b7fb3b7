/// <summary>
/// One bank of seq_labels.ncenames: the cell bank name and, for banks with extended colour, the
/// names of its texture-index and palette data (empty when it has none).
/// </summary>
public class SEQNAMES
{
	public string seq_name;
	public string texidx_name;
	public string colorplte_name;

	public SEQNAMES(string seq_name, string texidx_name, string colorplte_name)
	{
		this.seq_name = seq_name;
		this.texidx_name = texidx_name;
		this.colorplte_name = colorplte_name;
	}
}
