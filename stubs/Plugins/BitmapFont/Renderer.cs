// Stands in for the bitmap-font kit's text renderer (compiled into the game, as it takes the game's eOriginIs): lays text out (tags in [..] change the attribute) into a mesh of one quad a character and measures it; the glyph art is blank.
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Sys;

namespace BitmapFont
{
    public class Renderer
    {
        public enum Align { LEFT, CENTER, RIGHT }
        public enum VerticalAlign { TOP, MIDDLE, BOTTOM }

        public cTextAttr iniAttr;
        public Mesh mesh;
        public Material material;
        public float textWid { get; private set; }
        public float textHei { get; private set; }
        public int charLength { get; private set; }

        private int wid, hei;
        private Align align;
        private VerticalAlign verticalAlign;
        private float spaceAdvance, lineSpacing, letterSpacing, tabSpacing, leftMargin, rightMargin;
        private int[] allTriangles = new int[0];
        private string shown = "";	// the characters laid out, one a quad (the mesh is named after those it shows, so a reader of the scene sees its text)

        public Renderer(string fontName, int fontSize, int wid, int hei, Align align, VerticalAlign verticalAlign,
            float spaceAdvance, float lineSpacing, float letterSpacing, float tabSpacing, float leftMargin, float rightMargin)
        {
            iniAttr = new cTextAttr(Color.white, Color.black, fontSize);
            iniAttr.letterSpacing = letterSpacing;
            this.wid = wid; this.hei = hei; this.align = align; this.verticalAlign = verticalAlign;
            this.spaceAdvance = spaceAdvance; this.lineSpacing = lineSpacing; this.letterSpacing = letterSpacing;
            this.tabSpacing = tabSpacing; this.leftMargin = leftMargin; this.rightMargin = rightMargin;
            material = new Material((Shader)null);
            material.name = fontName;
        }

        public void SetNewMesh()
        {
            mesh = new Mesh();
        }

        public void SetText(string text, eOriginIs originIs)
        {
            if (mesh == null) SetNewMesh();
            var verts = new List<Vector3>();
            var colors = new List<Color>();
            var lineStarts = new List<int>();
            var lineWidths = new List<float>();
            var chars = new System.Text.StringBuilder();
            cTextAttr cur = new cTextAttr(iniAttr), backup = null;
            float x = 0, y = 0, lineHei = cur.fontSize * lineSpacing, maxWid = 0;
            lineStarts.Add(0);

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                int close = c == '[' ? text.IndexOf(']', i + 1) : -1;
                if (close > 0)
                {
                    var tag = new cTextAttr();
                    tag.readFromText(text.Substring(i + 1, close - i - 1));
                    if (tag.isBackup) backup = new cTextAttr(cur);
                    if (tag.isRecover && backup != null) { cur = backup; backup = null; }
                    if (tag.isColorSet) cur.mojiCol = tag.mojiCol;
                    if (tag.isEdgeSet) cur.edgeCol = tag.edgeCol;
                    if (tag.isFontSizeSet) cur.fontSize = tag.fontSize;
                    if (tag.isProportionalSet) cur.isProportional = tag.isProportional;
                    if (tag.isItalicSet) cur.isItalic = tag.isItalic;
                    if (tag.isLetterSpacingSet) cur.letterSpacing = tag.letterSpacing;
                    if (tag.isLocateX) x = tag.locateX;
                    if (tag.isWhiteX) x += tag.whiteX;
                    i = close;
                    continue;
                }
                if (c == '\n')
                {
                    lineWidths.Add(x); maxWid = Mathf.Max(maxWid, x);
                    x = 0; y -= lineHei; lineHei = cur.fontSize * lineSpacing;
                    lineStarts.Add(verts.Count);
                    continue;
                }
                float size = cur.fontSize;
                float adv = c == ' ' ? size * spaceAdvance : c == '\t' ? size * spaceAdvance * tabSpacing : c < 0x100 || (c >= 0xff61 && c <= 0xff9f) ? size * 0.5f : size;
                float slant = cur.isItalic ? size * 0.2f : 0;
                verts.Add(new Vector3(x, y - size, 0));
                verts.Add(new Vector3(x + adv, y - size, 0));
                verts.Add(new Vector3(x + slant, y, 0));
                verts.Add(new Vector3(x + adv + slant, y, 0));
                for (int k = 0; k < 4; k++) colors.Add(cur.mojiCol);
                chars.Append(c);
                x += adv + cur.letterSpacing;
                lineHei = Mathf.Max(lineHei, size * lineSpacing);
            }
            lineWidths.Add(x); maxWid = Mathf.Max(maxWid, x);
            float usedHei = -y + lineHei;

            textWid = Mathf.Max(maxWid + leftMargin + rightMargin, wid);
            textHei = Mathf.Max(usedHei, hei);
            float dy = verticalAlign == VerticalAlign.MIDDLE ? -(textHei - usedHei) / 2 : verticalAlign == VerticalAlign.BOTTOM ? -(textHei - usedHei) : 0;
            switch (originIs & eOriginIs.MaskV) { case eOriginIs.Middle: dy += textHei / 2; break; case eOriginIs.Bottom: dy += textHei; break; }
            float ox = 0;
            switch (originIs & eOriginIs.MaskH) { case eOriginIs.Center: ox = -textWid / 2; break; case eOriginIs.Right: ox = -textWid; break; }
            for (int l = 0; l < lineStarts.Count; l++)
            {
                float room = textWid - leftMargin - rightMargin - lineWidths[l];
                float dx = ox + leftMargin + (align == Align.CENTER ? room / 2 : align == Align.RIGHT ? room : 0);
                int end = l + 1 < lineStarts.Count ? lineStarts[l + 1] : verts.Count;
                for (int v = lineStarts[l]; v < end; v++) verts[v] += new Vector3(dx, dy, 0);
            }

            charLength = verts.Count / 4;
            allTriangles = new int[charLength * 6];
            for (int q = 0; q < charLength; q++)
            {
                int v = q * 4, t = q * 6;
                allTriangles[t] = v; allTriangles[t + 1] = v + 2; allTriangles[t + 2] = v + 1;
                allTriangles[t + 3] = v + 2; allTriangles[t + 4] = v + 3; allTriangles[t + 5] = v + 1;
            }
            mesh.Clear();
            mesh.vertices = verts.ToArray();
            mesh.uv = new Vector2[verts.Count];
            mesh.colors = colors.ToArray();
            mesh.triangles = allTriangles;
            shown = chars.ToString();
            mesh.name = shown;
        }

        // Shows only the characters from start, len of them.
        public void setMeshPartial(int start, int len)
        {
            if (mesh == null) return;
            int from = Mathf.Clamp(start, 0, charLength), to = Mathf.Clamp(start + len, from, charLength);
            var tris = new int[(to - from) * 6];
            System.Array.Copy(allTriangles, from * 6, tris, 0, tris.Length);
            mesh.triangles = tris;
            mesh.name = shown.Substring(from, to - from);
        }
    }
}
