/*
 * Adds no members, so code02.decode is code01.decode.
 */
using UnityEngine;

public class code02 : code01
{
}
