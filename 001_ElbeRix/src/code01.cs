/*
 * decode returns true for every input and leaves the string unchanged.
 */
using UnityEngine;

public class code01
{
   public static bool decode(ref string inout)
    {
        return true;
    }
}
