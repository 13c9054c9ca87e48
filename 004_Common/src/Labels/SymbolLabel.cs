/*
 * A serializable shape label drawn from SVG bytes held in SymbolData. Each new byte array is
 * turned into a DevExpress SVG shape description, which becomes the label's Shape. Only SymbolData
 * is saved by this class. On restore it is read back through the property, which rebuilds the
 * shape, and a failure there is logged rather than thrown.
 */
using Common.Fonts;
using DevExpress.Diagram.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using Common.Utils;
using Melvania.Logs;

namespace Common.Labels
{
	[Serializable()]
    public class SymbolLabel : BaseShapeLabel
    {
        private byte[] m_symbolData;



        [Browsable(false)]
        public byte[] SymbolData
        {
            get
            {
                return m_symbolData;
            }
            set
            {
                // This is a reference check: the same array instance does nothing, while a new
                // array with equal bytes still rebuilds the shape.
                if (m_symbolData == value)
                    return;

                m_symbolData = value;

                CreateShapeDescription();
            }
        }


        public SymbolLabel()
        {
            MinSize = new System.Drawing.SizeF(0.5F, 1.0F);
        }
        private void CreateShapeDescription()
        {
            // Precondition: SymbolData is not null, since MemoryStream rejects a null array.
            using (var stream = new MemoryStream(SymbolData))
            {
                // Fresh GUIDs for both id and name make each rebuilt description distinct.
                var shapeDescription = ShapeDescription.CreateSvgShape(Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), stream, false, null, null, null);

                Shape = shapeDescription;
            }
        }


			public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				if ((info == null))
				{
					throw new ArgumentNullException("info");
				}

				info.AddValue("SymbolData", this.SymbolData);
						base.GetObjectData(info, context);
			}


                public SymbolLabel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                    : base(info, context)
                {
                    if ((info == null))
                    {
                        throw new ArgumentNullException("info");
                    }
                    try
                    {
                        this.SymbolData = (byte[])info.GetValue("SymbolData", typeof(byte[]));
                    }
                    catch(Exception ex)
                    {
                        Logger.Error(ex);
                    }

                    // MinSize is set again after restore, matching the default constructor.
                    this.MinSize = new System.Drawing.SizeF(0.5F, 1.0F);
                }
    }
}
