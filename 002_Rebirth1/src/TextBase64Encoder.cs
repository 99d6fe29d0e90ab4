/*
 * Converts a string to bytes in an encoding chosen by name and returns those bytes as Base64.
 */
using UnityEngine;
using System.Text;
using System;

public class TextBase64Encoder
{
    private Encoding enc;

    public TextBase64Encoder(string name)
    {
        enc = Encoding.GetEncoding(name);
    }

    public string encode(string text)
    {
        return Convert.ToBase64String(enc.GetBytes(text));
    }
}
