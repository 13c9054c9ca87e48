/*
 * Highlights every item of a diagram control and later puts back how each item looked before. On
 * saves each item's background colour, border size and border colour, then paints it light yellow
 * with border size 1 and a dark orange border. While the highlight is on, the ItemsChanged handler
 * does the same for items added later and drops the saved entry of removed ones. Off writes the
 * saved values back to each item still in the control, and both methods raise PropertyChanged for
 * IsOn.
 */
using DevExpress.Utils.Extensions;
using DevExpress.XtraDiagram;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace WelriLia
{
    public class Backlight : INotifyPropertyChanged
    {
        /// <summary>
        /// Saved appearance of one diagram item, kept so that Off can put it back.
        /// </summary>
        internal class BacklightItem
        {
            public DiagramItem DiagramItem { get; set; }
            public Color BackgroundColor { get; set; }
            public int BorderWith { get; set; }
            public Color BorderColor { get; set; }
        }

        /// <summary>
        /// Holds one entry per highlighted item; the handler and Off find entries by comparing the
        /// diagram item reference.
        /// </summary>
        private List<BacklightItem> m_backlightItems;
        private DiagramControl m_diagramControl;
        private bool m_isOn = false;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool IsOn => m_isOn;

        public Backlight(DiagramControl diagramControl)
        {
            m_backlightItems = new List<BacklightItem>();
            m_diagramControl = diagramControl;
            // The handler stays subscribed for the object's whole life, but it only acts while
            // m_isOn is true.
            m_diagramControl.ItemsChanged += M_diagramControl_ItemsChanged;
        }

        private void M_diagramControl_ItemsChanged(object sender, DiagramItemsChangedEventArgs e)
        {
            if (e.Action == DevExpress.Diagram.Core.ItemsChangedAction.Added)
            {
                if (m_isOn)
                {
                    // The original look is captured before the item is painted; otherwise Off
                    // would restore the highlight colours.
                    m_backlightItems.Add(new BacklightItem
                    {
                        DiagramItem = e.Item,
                        BackgroundColor = e.Item.Appearance.BackColor,
                        BorderWith = e.Item.Appearance.BorderSize,
                        BorderColor = e.Item.Appearance.BorderColor
                    });
                    e.Item.Appearance.BackColor = Color.LightYellow;
                    e.Item.Appearance.BorderSize = 1;
                    e.Item.Appearance.BorderColor = Color.DarkOrange;
                }
            }
            else if (e.Action == DevExpress.Diagram.Core.ItemsChangedAction.Removed)
            {
                if (m_isOn)
                {
                    // Off only walks the control's current items, so the entry of a removed item
                    // would never be used again.
                    var backlightItem = m_backlightItems.FirstOrDefault(x => x.DiagramItem == e.Item);
                    if (backlightItem != null)
                    {
                        m_backlightItems.Remove(backlightItem);
                    }
                }
            }
        }

        public void On()
        {
            if (m_isOn)
            {
                return;
            }

            // Clearing first makes each On capture the items' appearance as it is now, so changes
            // made while the highlight was off are kept.
            m_backlightItems?.Clear();

            // With no control, the flag stays false and no event is raised.
            if (m_diagramControl != null)
            {
                m_diagramControl.Items.ForEach(x =>
                {
                    m_backlightItems.Add(new BacklightItem
                    {
                        DiagramItem = x,
                        BackgroundColor = x.Appearance.BackColor,
                        BorderWith = x.Appearance.BorderSize,
                        BorderColor = x.Appearance.BorderColor
                    });
                    x.Appearance.BackColor = Color.LightYellow;
                    x.Appearance.BorderSize = 1;
                    x.Appearance.BorderColor = Color.DarkOrange;
                });
                m_isOn = true;
                OnPropertyChanged(nameof(IsOn));
            }
        }

        public void Off()
        {
            m_diagramControl.Items.ForEach(x =>
            {
                // Items with no entry, such as ones added while the highlight was off, keep their
                // current look.
                var origin = m_backlightItems.FirstOrDefault(y => y.DiagramItem == x);
                if (origin != null)
                {
                    x.Appearance.BackColor = origin.BackgroundColor;
                    x.Appearance.BorderSize = origin.BorderWith;
                    x.Appearance.BorderColor = origin.BorderColor;
                }
            });
            m_isOn = false;
            OnPropertyChanged(nameof(IsOn));
        }
    }
}
