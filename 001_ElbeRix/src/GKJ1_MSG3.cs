/*
 * Declares part of a partial class with a public parameterless constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.CodeDom;
using System.Runtime.CompilerServices;

public partial class GKJ1_MSG3 {
	/// <summary>
	/// The body is empty, so construction runs only field initializers, if any.
	/// </summary>
	public GKJ1_MSG3(){}
}
