/*
 * Builds a UTF-8 Base64 encoder or decoder, and text round-trips between the two unchanged.
 */
using UnityEngine;

public class TextBase64Factory
{
    public static TextBase64Encoder createEncoderForUTF8()
    {
        return new TextBase64Encoder("UTF-8");
    }

    public static TextBase64Decoder createDecoderForUTF8()
    {
        return new TextBase64Decoder("UTF-8");
    }
}
