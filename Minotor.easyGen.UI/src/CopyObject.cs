/*
 * Declares two plain data holders: one pairs a command-type string with an XML node, and the other
 * exposes two process-wide static Hashtables.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;

#pragma warning disable

namespace Minotor.easyGen.UI
{
    internal class CopyObject
    {
        public string CommandType;
	    public XmlNode Xml;
    }
}

internal class AppTables
{
    /// <summary>
    /// Both static tables start as null and must be assigned before any lookup.
    /// </summary>
    internal static Hashtable Cache;
    internal static Hashtable Index;
}

#pragma warning restore
