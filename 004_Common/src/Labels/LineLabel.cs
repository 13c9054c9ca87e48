/*
 * A shape label whose outline comes from SVG bytes: setting SymbolData builds a DevExpress SVG
 * shape from those bytes and applies it through SetShape, and a null value leaves the current
 * shape as it is.
 */
using DevExpress.Diagram.Core;
using System.IO;

namespace Common.Labels
{
    public class LineLabel : BaseShapeLabel
    {
        private byte[] m_symbolData;

		public byte[] SymbolData
		{
			get
			{
				return m_symbolData;
			}
            set
            {
                m_symbolData = value;
                DrawShape();
            }
		}
		
        public LineLabel()
        {
            MinSize = new System.Drawing.SizeF(0.5F, 1.0F);
        }

        private void DrawShape()
        {
            if (SymbolData != null)
            {
                using (var stream = new MemoryStream(SymbolData))
                {
                    var shapeDescription = ShapeDescription.CreateSvgShape("Линия", "Линия", stream, false, null, null, null);
                    SetShape(shapeDescription);
                }
            }
        }
    }
}
