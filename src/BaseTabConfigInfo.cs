/*
 * Converts tab-split table cells to int, bool or string for the table loaders, first stripping
 * line feeds and carriage returns.
 */
using UnityEngine;
using System;
using System.Text;

public class BaseTabConfigInfo
{
    protected int getint(string value)
    {
        value = RemovalOfSpecialSymbols(value);
        // An empty cell reads as 0, and anything that is not an integer makes int.Parse throw
        // FormatException.
        if (string.IsNullOrEmpty(value))
        {
            return 0;
        }
        else
            return int.Parse(value);
    }
    protected bool getbool(string value)
    {
        value = RemovalOfSpecialSymbols(value);
        // Only exactly "1" is true; "0", "true" and "" are false.
        return value.Equals("1");
    }
    protected string getstring(string value)
    {
        value = RemovalOfSpecialSymbols(value);
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }
        string[] array = value.Split("\n".ToCharArray());
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].CompareTo(string.Empty) == 0)
            {
                sb.Append("\n");
            }
            else
            {
                sb.Append(array[i]);
            }

        }
        return sb.ToString();
    }

    string RemovalOfSpecialSymbols(string str)
    {
        // The last cell of a CRLF line carries a trailing \r, which this drops, so "Hello\r"
        // becomes "Hello".
        str = str.Replace("\n", string.Empty);
        str = str.Replace("\r", string.Empty);
        return str;
    }
}
