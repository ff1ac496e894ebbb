/*
 * Declares two static Hashtable fields visible throughout the assembly.
 */
using System.Collections;

internal class Globals
{
    internal static Hashtable primaryTable;
    internal static Hashtable secondaryTable;
}
