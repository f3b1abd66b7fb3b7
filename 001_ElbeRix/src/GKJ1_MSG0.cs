/*
 * Gives this partial class a public parameterless constructor whose body does nothing.
 */
using UnityEngine;

public partial class GKJ1_MSG0 {
	public GKJ1_MSG0() {
	}
}
