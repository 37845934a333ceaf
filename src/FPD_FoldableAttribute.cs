/*
 * Property attribute that stores the name of a bool field meant to control folding.
 */
using UnityEngine;

public class FPD_FoldableAttribute : PropertyAttribute
{
	public string FoldVariable;

	public FPD_FoldableAttribute (string boolFoldVariable)
	{
		this.FoldVariable = boolFoldVariable;
	}
}
