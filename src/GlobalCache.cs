/*
 * Shared assembly-internal string-to-integer map; stays null until something assigns it.
 */
using Microsoft.VisualBasic;
using System.Collections.Generic;
using CALVADOR.Library.Data;

internal class GlobalCache
{
	internal static Dictionary<string, int> Values;
}
