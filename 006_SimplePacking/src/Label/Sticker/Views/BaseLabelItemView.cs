/*
 * Base view for a label item: it keeps the LabelItem model and ties the model's X, Y, Direction
 * and ZPosition to the matching view properties through two-way bindings, with X and Y passed
 * through a PrinterToScreenConverter. Any change to a model property repaints the parent control.
 * BeginMove and EndMove must be called in pairs, because EndMove closes the history macro that
 * BeginMove opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Common;
using Common.Label;

namespace SimplePacking.Label.Sticker.Views
{
    public abstract class BaseLabelItemView : BaseView
    {
        public readonly LabelItem LabelItem;
        protected readonly PrinterToScreenConverter Converter;

        /// <summary>
        /// Stored so that a move can block these bindings and bring them back in step afterwards;
        /// subclasses keep their own lists for any further bindings.
        /// </summary>
        private readonly List<TwoWayPropertyBinding> m_movingBindings = new List<TwoWayPropertyBinding>();

        protected BaseLabelItemView(Project project, LabelItem labelItem)
            : base(project)
        {
            LabelItem = labelItem;
            LabelItem.PropertyChanged += LabelItemOnPropertyChanged;

            Converter = new PrinterToScreenConverter( project);

            m_movingBindings.AddRange(new[]
            {
                TwoWayPropertyBinding.Bind(LabelItem, "X", this, "X", Converter).RefreshTarget(),
                TwoWayPropertyBinding.Bind(LabelItem, "Y", this, "Y", Converter).RefreshTarget(),
                TwoWayPropertyBinding.Bind(LabelItem, "Direction", this, "Direction").RefreshTarget(),
                TwoWayPropertyBinding.Bind(LabelItem, "ZPosition", this, "ZPosition").RefreshTarget()
            });
        }

        private void LabelItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Invalidate();
        }

        public override void BeginMove()
        {
            FluentMainForm.HistoryManager.BeginMacro();
            base.BeginMove();
            m_movingBindings.ForEach(x => x.Block = true);
        }

        public override void EndMove()
        {
            base.EndMove();
            // The bindings are unblocked before RefreshSource is called, so each refresh runs on a
            // live binding; the macro is closed only after all the refreshes.
            m_movingBindings.ForEach(x => x.Block = false);
            m_movingBindings.ForEach(x => x.RefreshSource());
            FluentMainForm.HistoryManager.EndMacro();
        }
    }
}
