/*
 * Declares one part of a partial class with an empty parameterless constructor.
 */
using UnityEngine;

public partial class GKJ1_CONST3 {

	public GKJ1_CONST3()	{ 
	}
}
