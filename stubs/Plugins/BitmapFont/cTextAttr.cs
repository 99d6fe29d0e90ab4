// Stands in for the bitmap-font kit's text attribute (compiled into the game with the renderer): colours, size and style, read from tags such as "f32 c#ffffff e黒" (c colour, e edge colour, f size, s letter spacing, p/i proportional/italic 1|0, l locate x, w white x, b backup, r recover).
using System.Globalization;
using UnityEngine;

namespace BitmapFont
{
    public class cTextAttr
    {
        public Color mojiCol = Color.white;
        public Color edgeCol = Color.black;
        public int fontSize = 24;
        public bool isProportional;
        public bool isItalic;
        public float letterSpacing;
        public float locateX;
        public float whiteX;

        public bool isColorSet, isEdgeSet, isFontSizeSet, isProportionalSet, isItalicSet, isLetterSpacingSet;
        public bool isLocateX, isWhiteX, isBackup, isRecover;

        public cTextAttr() { }

        public cTextAttr(Color mojiCol, Color edgeCol, int fontSize)
        {
            this.mojiCol = mojiCol;
            this.edgeCol = edgeCol;
            this.fontSize = fontSize;
        }

        public cTextAttr(cTextAttr src)
        {
            mojiCol = src.mojiCol; edgeCol = src.edgeCol; fontSize = src.fontSize;
            isProportional = src.isProportional; isItalic = src.isItalic; letterSpacing = src.letterSpacing;
        }

        // Sets each value the text names, and marks it as set.
        public void readFromText(string text)
        {
            int i = 0;
            while (i < text.Length)
            {
                char key = text[i++];
                switch (key)
                {
                    case 'c': mojiCol = readColor(text, ref i); isColorSet = true; break;
                    case 'e': edgeCol = readColor(text, ref i); isEdgeSet = true; break;
                    case 'f': fontSize = (int)readNumber(text, ref i, fontSize); isFontSizeSet = true; break;
                    case 's': letterSpacing = readNumber(text, ref i, 0); isLetterSpacingSet = true; break;
                    case 'p': isProportional = readNumber(text, ref i, 1) != 0; isProportionalSet = true; break;
                    case 'i': isItalic = readNumber(text, ref i, 1) != 0; isItalicSet = true; break;
                    case 'l': locateX = readNumber(text, ref i, 0); isLocateX = true; break;
                    case 'w': whiteX = readNumber(text, ref i, 0); isWhiteX = true; break;
                    case 'b': isBackup = true; break;
                    case 'r': isRecover = true; break;
                }
            }
        }

        private static float readNumber(string text, ref int i, float fallback)
        {
            int start = i;
            while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.' || (text[i] == '-' && i == start))) i++;
            float v;
            return float.TryParse(text.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : fallback;
        }

        private static Color readColor(string text, ref int i)
        {
            if (i >= text.Length) return Color.white;
            if (text[i] != '#')
            {
                switch (text[i++])
                {
                    case '黒': return Color.black;
                    case '赤': return Color.red;
                    case '黄': return Color.yellow;
                    case '青': return Color.blue;
                    case '緑': return Color.green;
                    default: return Color.white;
                }
            }
            int start = ++i;
            while (i < text.Length && i - start < 8 && System.Uri.IsHexDigit(text[i])) i++;
            string hex = text.Substring(start, i - start);
            if (hex.Length < 6) return Color.white;
            float[] c = { 1f, 1f, 1f, 1f };
            for (int k = 0; k < hex.Length / 2; k++) c[k] = int.Parse(hex.Substring(k * 2, 2), NumberStyles.HexNumber) / 255f;
            return new Color(c[0], c[1], c[2], c[3]);
        }
    }
}
