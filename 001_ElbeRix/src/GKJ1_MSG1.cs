/*
 * Declares one part of a partial class, whose only shown member is an empty public parameterless
 * constructor.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GKJ1_MSG1 {
	public GKJ1_MSG1 ()
	{
		
	}
}
