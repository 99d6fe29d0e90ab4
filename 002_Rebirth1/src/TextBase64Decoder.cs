/*
 * Turns Base64 text into a string using an encoding chosen by name, and invalid Base64 throws
 * FormatException.
 */
using UnityEngine;
using System.Text;
using System;

public class TextBase64Decoder
{
    private Encoding enc;

    public TextBase64Decoder(string name)
    {
        enc = Encoding.GetEncoding(name);
    }

    public string decode(string text)
    {
        return enc.GetString(Convert.FromBase64String(text));
    }
}
