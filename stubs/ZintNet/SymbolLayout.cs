// Stand-in for the ZintNet barcode library: sizes and draws a created symbol (modules, human readable text, boxes for parts ZXing.Net does not write).
using System;
using System.Drawing;

namespace ZintNet.SymbologyRendering
{
    internal class SymbolLayout
    {
        readonly ZintNetLib m_lib;
        readonly Font m_font;
        readonly float m_module, m_row, m_pad, m_bearer;
        readonly RectangleF m_symbol, m_composite, m_text, m_supplement;

        public float Width { get; }
        public float Height { get; }

        public SymbolLayout(ZintNetLib lib, Graphics g)
        {
            m_lib = lib;
            m_font = lib.Font ?? SystemFonts.DefaultFont;
            float mmX = g.DpiX / 25.4f, mmY = g.DpiY / 25.4f;
            m_module = Math.Max(1, (float)Math.Round(lib.ElementXDimension * lib.Multiplier * mmX));
            m_pad = 2 * m_module;
            float barHeight = Math.Max(1, lib.BarcodeHeight * mmY);
            float fontHeight = m_font.GetHeight(g);

            float top = 0, left = 0;
            // The composite message gets a box with its text above the bars, and the supplement
            // gets a box to the right of them. ZintNet encodes both as symbols instead.
            if (lib.Linear && !string.IsNullOrWhiteSpace(lib.CompositeMessage))
            {
                m_composite = new RectangleF(0, 0, lib.Matrix.Width * m_module, fontHeight + 2 * m_pad);
                top = m_composite.Height + m_module;
            }
            if (lib.Bearers != ITF14BearerStyle.None)
            {
                m_bearer = 2 * m_module;
                top += m_bearer;
                if (lib.Bearers == ITF14BearerStyle.Rectangle) left = m_bearer;
            }
            if (lib.Matrix != null)
            {
                m_row = lib.Linear ? barHeight : Math.Max(1, (float)Math.Round(lib.ElementXDimension * lib.Multiplier * mmY));
                m_symbol = new RectangleF(left, top, lib.Matrix.Width * m_module, lib.Matrix.Height * m_row);
            }
            else
            {
                SizeF textSize = g.MeasureString(lib.Text ?? string.Empty, m_font);
                m_symbol = new RectangleF(0, top, textSize.Width + 2 * m_pad, Math.Max(barHeight, textSize.Height + 2 * m_pad));
            }
            if (lib.Linear && lib.TextVisible)
                m_text = new RectangleF(m_symbol.X, m_symbol.Bottom + m_bearer, m_symbol.Width, fontHeight);
            if (lib.Linear && !string.IsNullOrEmpty(lib.SupplementMessage))
                m_supplement = new RectangleF(m_symbol.Right + 5 * m_module, m_symbol.Top,
                    g.MeasureString(lib.SupplementMessage, m_font).Width + 2 * m_pad, m_symbol.Height);

            Width = Math.Max(m_symbol.Right + left, m_supplement.Right);
            Height = Math.Max(m_symbol.Bottom + m_bearer, m_text.Bottom);
        }

        public void Draw(Graphics g, PointF at)
        {
            var matrix = m_lib.Matrix;
            if (matrix == null)
            {
                DrawBox(g, m_symbol, m_lib.Text, at);
            }
            else
            {
                for (int y = 0; y < matrix.Height; y++)
                    for (int x = 0; x < matrix.Width; x++)
                    {
                        if (!matrix[x, y]) continue;
                        int run = x;
                        while (run < matrix.Width && matrix[run, y]) run++;
                        g.FillRectangle(Brushes.Black, at.X + m_symbol.X + x * m_module, at.Y + m_symbol.Y + y * m_row, (run - x) * m_module, m_row);
                        x = run;
                    }
            }
            if (m_bearer > 0)
            {
                var frame = RectangleF.FromLTRB(at.X, at.Y + m_symbol.Top - m_bearer, at.X + m_symbol.Right + m_symbol.Left, at.Y + m_symbol.Bottom + m_bearer);
                g.FillRectangle(Brushes.Black, frame.X, frame.Y, frame.Width, m_bearer);
                g.FillRectangle(Brushes.Black, frame.X, frame.Bottom - m_bearer, frame.Width, m_bearer);
                if (m_symbol.Left > 0)
                {
                    g.FillRectangle(Brushes.Black, frame.X, frame.Y, m_bearer, frame.Height);
                    g.FillRectangle(Brushes.Black, frame.Right - m_bearer, frame.Y, m_bearer, frame.Height);
                }
            }
            if (!m_composite.IsEmpty) DrawBox(g, m_composite, m_lib.CompositeMessage, at);
            if (!m_supplement.IsEmpty) DrawBox(g, m_supplement, m_lib.SupplementMessage, at);
            if (!m_text.IsEmpty)
                using (var format = new StringFormat { Alignment = StringAlignment.Center })
                    g.DrawString(m_lib.Text, m_font, Brushes.Black, new RectangleF(at.X + m_text.X, at.Y + m_text.Y, m_text.Width, m_text.Height), format);
        }

        void DrawBox(Graphics g, RectangleF box, string text, PointF at)
        {
            box.Offset(at);
            using (var pen = new Pen(Color.Black, m_module))
                g.DrawRectangle(pen, box.X + m_module / 2, box.Y + m_module / 2, box.Width - m_module, box.Height - m_module);
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(text, m_font, Brushes.Black, box, format);
        }
    }
}
