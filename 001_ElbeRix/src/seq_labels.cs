public partial class seq_labels {
	/// <summary>
	/// Each number packs an ncenames index above a sequence number below this divisor.
	/// </summary>
	public const int BATTLEFACE02_BATTLEFACE01_1_SEQ_HEAD = 10000;

/// <summary>
/// For 30042 this returns 42, while the other methods read ncenames[3].
/// </summary>
static public int seq_get_seq(int no){
	return no % BATTLEFACE02_BATTLEFACE01_1_SEQ_HEAD;
}

static public string seq_get_nce(int no){
	return ncenames[ no / BATTLEFACE02_BATTLEFACE01_1_SEQ_HEAD ].seq_name;
}
static public SEQNAMES seq_get_names(int no){
	return ncenames[ no / BATTLEFACE02_BATTLEFACE01_1_SEQ_HEAD ];
}
}
