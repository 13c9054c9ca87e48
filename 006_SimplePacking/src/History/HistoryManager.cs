/*
 * Keeps an undo/redo history for a project and its data set by listening to change events and
 * turning each one into a HistoryItem. AttachProject attaches handlers to the template tree, label
 * items, counter and variable collections and the data set notifier. Each handler builds an entry
 * and passes it to PushHistoryItem, which either adds it to an open macro or appends it after
 * dropping any redo tail. Undo and Redo move CurrentPos through the list inside an EventBlock, so
 * the changes they cause are not recorded again. The history view form is kept in step with every
 * add, remove and position change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Common;
using Common.Label;
using Common.Labels;
using DevExpress.Utils.Extensions;
using DevExpress.XtraDiagram;

namespace SimplePacking.History
{
    public class HistoryManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Entries in the order recorded; indices 0 to CurrentPos are applied, and anything after
        /// CurrentPos can be redone.
        /// </summary>
        private readonly List<HistoryItem> m_historyItems = new List<HistoryItem>();
        private Project m_project;
        /// <summary>
        /// True while an EventBlock is alive; every recording handler returns early when it is set.
        /// </summary>
        private bool m_blockEvents;
        /// <summary>
        /// -1 means nothing is applied, so with three entries the valid range is -1 to 2.
        /// </summary>
        private int m_currentPos = -1;
        private IDataSetChangedNotify m_dataSetChangedNotify;
        private HistoryViewForm m_historyViewForm;
        /// <summary>
        /// The macro being filled between the outermost BeginMacro and its matching EndMacro; null
        /// when no macro is open.
        /// </summary>
        private CollectionHistoryItem m_currentCollection;
        /// <summary>
        /// Nesting depth of BeginMacro calls; the macro is closed only when this falls back to
        /// zero.
        /// </summary>
        private int m_collectionCount;

        public HistoryManager()
        {
            m_historyViewForm = new HistoryViewForm();
        }

        /// <summary>
        /// The window that lists the entries; the main window shows it.
        /// </summary>
        public HistoryViewForm HistoryViewForm => m_historyViewForm;

        public int CurrentPos
        {
            get { return m_currentPos; }
            set
            {
                if (m_currentPos == value)
                    return;

                m_currentPos = value;
                // Out-of-range positions, including -1 after everything is undone, select no entry
                // in the view form.
                var currentHistoryItem = 0<= m_currentPos && m_currentPos < m_historyItems.Count? m_historyItems[m_currentPos] : null;
                m_historyViewForm.SetCurrent(currentHistoryItem);
            }
        }

        public void BeginMacro()
        {
            m_collectionCount++;
            // Nested calls only raise the depth and reuse the open macro, so changes made in inner
            // macros join the outer entry.
            if (m_currentCollection != null)
                return;

            m_currentCollection = new CollectionHistoryItem();
        }

        public void EndMacro()
        {
            m_collectionCount--;
            // Example: Begin, Begin, End, End takes the depth through 1, 2, 1, 0, and only the
            // last End goes on to push. An extra End clamps the depth at zero instead of letting
            // it go negative.
            if (m_collectionCount <= 0)
            {
                m_collectionCount = 0;
            }
            else
            {
                return;
            }

            if (m_currentCollection == null)
                return;

            // The field is cleared before pushing, so PushHistoryItem appends the macro to the
            // main list instead of adding it into itself.
            var curCollection = m_currentCollection;
            m_currentCollection = null;
            // A macro in which nothing was recorded leaves no entry.
            if (curCollection.Items.Count > 0)
                PushHistoryItem(curCollection);
        }

        /// <summary>
        /// With entries 0 to 2 and CurrentPos 1, both this and CanRedo are true: entry 1 can be
        /// undone and entry 2 redone.
        /// </summary>
        public bool CanUndo => CurrentPos > -1;

        public bool CanRedo => m_historyItems.Count - 1 > CurrentPos;

        public void Undo()
        {
            if (!CanUndo)
                return;

            // Blocking keeps the changes made by the undo from being recorded as new entries,
            // which would otherwise truncate the redo tail.
            using (new EventBlock(this))
            {
                // The entry at CurrentPos is the last applied one, so it is undone first and the
                // position then steps back.
                m_historyItems[CurrentPos].Undo();
                CurrentPos--;
            }

            // Raised after the block ends so listeners see the final position.
            OnPropertyChanged(nameof(CanUndo));
            OnPropertyChanged(nameof(CanRedo));
        }

        public void Redo()
        {
            if (!CanRedo)
                return;

            using (new EventBlock(this))
            {
                // Redo works the other way round: it steps forward to the first unapplied entry,
                // then reapplies it.
                ++CurrentPos;
                m_historyItems[CurrentPos].Redo();
            }

            OnPropertyChanged(nameof(CanUndo));
            OnPropertyChanged(nameof(CanRedo));
        }

        public void AttachProject(Project project, IDataSetChangedNotify dataSetChangedNotify)
        {
            // Handlers are removed from the previous project first, so it stops feeding entries
            // into this manager.
            if (m_project != null)
            {
                m_project.Templates.CollectionChanged -= Templates_CollectionChanged;
                m_project.Templates.ForEach(template => template.LabelTemplate2024s.CollectionChanged -= LabelTemplates_CollectionChanged);
                m_project.Templates.ForEach(template => template.LabelTemplate2024s.ForEach(labelTemplate => labelTemplate.Items.CollectionChanged -= Items_CollectionChanged));
                m_project.Templates.ForEach(template =>
                {
                    template.LabelTemplate2024s.ForEach(labelTemplate => UnSubscribeToLabelTemplate(labelTemplate));
                });
                
                new[] { m_project.BoxCounters, m_project.ContainterCounters, m_project.OperatorCounters, m_project.UserCounters, m_project.ProductCounters }.ToList().ForEach(x => x.CollectionChanged -= ObservableCollection_OnCollectionChanged);
                new[] { m_project.PortionVariables, m_project.BoxVariables, m_project.ContainterVariables, m_project.OperatorVariables, m_project.UserRequestVariables }.ToList().ForEach(x => x.CollectionChanged -= ObservableCollection_OnCollectionChanged);
            }

            if (m_dataSetChangedNotify != null)
            {
                m_dataSetChangedNotify.RowAdded -= DataSetNotify_RowAdded;
                m_dataSetChangedNotify.RowDeleted -= DataSetNotifyOnRowDeleted;
                m_dataSetChangedNotify.RowChanged -= DataSetNotifyOnRowChanged;
                m_dataSetChangedNotify.CellChanged_Legacy -= DataSetNotifyOnCellChanged_Legacy;
                m_dataSetChangedNotify.ColumnAdded -= DataSetNotifyOnColumnAdded;
                m_dataSetChangedNotify.ColumnDeleted -= DataSetNotifyOnColumnDeleted;
                m_dataSetChangedNotify.ColumnPropertiesChanged -= DataSetChangedNotifyOnColumnChanged;
            }

            // Entries refer to objects of the previous project, so the list is emptied and the
            // position reset to -1 on every attach, even when the same project is passed again.
            m_historyItems.Clear();
            CurrentPos = -1;
            OnPropertyChanged(nameof(CanUndo));
            OnPropertyChanged(nameof(CanRedo));

            m_project = project;

            if (m_project != null)
            {
                // Subscriptions go three levels deep: the template list, each template's label
                // templates, and each label template's items and property changes. This lets
                // additions at any level be tracked.
                m_project.Templates.CollectionChanged += Templates_CollectionChanged;
                m_project.Templates.ForEach(template => template.LabelTemplate2024s.CollectionChanged += LabelTemplates_CollectionChanged);
                m_project.Templates.ForEach(template => template.LabelTemplate2024s.ForEach(labelTemplate => labelTemplate.Items.CollectionChanged += Items_CollectionChanged));
                m_project.Templates.ForEach(template =>
                {
                    template.LabelTemplate2024s.ForEach(labelTemplate => SubscribeToLabelTemplate(labelTemplate));
                });

                // Counter and variable collections share one handler that records additions and
                // removals as CollectionChangedHistory.
                new[] { m_project.BoxCounters, m_project.ContainterCounters, m_project.OperatorCounters, m_project.UserCounters, m_project.ProductCounters }.ToList().ForEach(x => x.CollectionChanged += ObservableCollection_OnCollectionChanged);
                new[] { m_project.PortionVariables, m_project.BoxVariables, m_project.ContainterVariables, m_project.OperatorVariables, m_project.UserRequestVariables }.ToList().ForEach(x => x.CollectionChanged += ObservableCollection_OnCollectionChanged);
            }

            // A null notifier is accepted; in that case no data set changes are recorded.
            m_dataSetChangedNotify = dataSetChangedNotify;
            if (m_dataSetChangedNotify != null)
            {
                m_dataSetChangedNotify.RowAdded += DataSetNotify_RowAdded;
                m_dataSetChangedNotify.RowDeleted += DataSetNotifyOnRowDeleted;
                m_dataSetChangedNotify.RowChanged += DataSetNotifyOnRowChanged;
                m_dataSetChangedNotify.CellChanged_Legacy += DataSetNotifyOnCellChanged_Legacy;
                m_dataSetChangedNotify.CellChanged += DataSetNotifyOnCellChanged;
                m_dataSetChangedNotify.ColumnAdded += DataSetNotifyOnColumnAdded;
                m_dataSetChangedNotify.ColumnDeleted += DataSetNotifyOnColumnDeleted;
                m_dataSetChangedNotify.ColumnPropertiesChanged += DataSetChangedNotifyOnColumnChanged;
            }
        }

        /// <summary>
        /// Records each addition or removal of label items as one entry per event and keeps
        /// property-change subscriptions matched to the items in the collection. Other actions,
        /// such as Replace or Reset, record nothing.
        /// </summary>
        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (m_blockEvents)
            {
                // Undo and redo still move subscriptions so that restored items keep being tracked.
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                    e.NewItems.OfType<DiagramItem>().ToList().ForEach(SubscribeToLabelItem);
                else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                    e.OldItems.OfType<DiagramItem>().ToList().ForEach(UnSubscribeToLabelItem);
                return;
            }

            HistoryItem historyItem;
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // The sender is cast to IList so the entry keeps the collection the items belong
                // to, together with a copy of the affected items.
                historyItem = new CollectionChangedHistory((System.Collections.IList)sender, e.NewItems.OfType<object>().ToArray(), CollectionChangeAction.Add);
                e.NewItems.OfType<DiagramItem>().ToList().ForEach(SubscribeToLabelItem);
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                    historyItem = new CollectionChangedHistory((System.Collections.IList)sender, e.OldItems.OfType<object>().ToArray(), CollectionChangeAction.Remove);
                    e.OldItems.OfType<DiagramItem>().ToList().ForEach(UnSubscribeToLabelItem);
            }
            else
            {
                return;
            }

            PushHistoryItem(historyItem);
        }
        
        /// <summary>
        /// Adds no history entry; it only attaches or detaches the item and property handlers of
        /// label templates added to or removed from a template, and does nothing while events are
        /// blocked.
        /// </summary>
        private void LabelTemplates_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (m_blockEvents)
                return;

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (LabelTemplate2024 labelTemplate2024 in e.NewItems.OfType<LabelTemplate2024>())
                {
                    labelTemplate2024.Items.CollectionChanged += Items_CollectionChanged;
                    SubscribeToLabelTemplate(labelTemplate2024);
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (LabelTemplate2024 labelTemplate2024 in e.OldItems.OfType<LabelTemplate2024>())
                {
                    labelTemplate2024.Items.CollectionChanged -= Items_CollectionChanged;
                    UnSubscribeToLabelTemplate(labelTemplate2024);
                }
            }
            else
            {
                return;
            }
        }
        
        /// <summary>
        /// Like the label template handler, this records nothing and only attaches or detaches
        /// handlers for every label template under templates added or removed.
        /// </summary>
        private void Templates_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (m_blockEvents)
                return;

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (Template template in e.NewItems.OfType<Template>())
                {
                    template.LabelTemplate2024s.CollectionChanged += LabelTemplates_CollectionChanged;
                    template.LabelTemplate2024s.ForEach(x => x.Items.CollectionChanged += Items_CollectionChanged);
                    template.LabelTemplate2024s.ForEach(x => SubscribeToLabelTemplate(x));
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (Template template in e.OldItems.OfType<Template>())
                {
                    template.LabelTemplate2024s.CollectionChanged -= LabelTemplates_CollectionChanged;
                    template.LabelTemplate2024s.ForEach(x => x.Items.CollectionChanged -= Items_CollectionChanged);
                    template.LabelTemplate2024s.ForEach(x => UnSubscribeToLabelTemplate(x));
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Each row edit reported by the notifier becomes one RowChangedHistory holding the row's
        /// before and after values.
        /// </summary>
        private void DataSetNotifyOnRowChanged(object sender, RowChangedEventArgs e)
        {
            if (m_blockEvents)
                return;

            HistoryItem historyItem = new RowChangedHistory(e);
            PushHistoryItem(historyItem);
        }

        /// <summary>
        /// Unlike the label item handler, this one neither records nor changes subscriptions while
        /// events are blocked. Added items that implement INotifyPropertyChangedEx have their
        /// property changes recorded from then on.
        /// </summary>
        private void ObservableCollection_OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            if (m_blockEvents)
                return;

            if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                var collectionChangedHistory = new CollectionChangedHistory((System.Collections.IList)sender, args.NewItems.OfType<object>().ToArray(), CollectionChangeAction.Add);
                PushHistoryItem(collectionChangedHistory);
                args.NewItems.OfType<INotifyPropertyChangedEx>().ToList().ForEach(x => x.PropertyChangedEx += ObjectOnPropertyChangedEx);
            }
            else if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                var collectionChangedHistory = new CollectionChangedHistory((System.Collections.IList)sender, args.OldItems.OfType<object>().ToArray(), CollectionChangeAction.Remove);
                PushHistoryItem(collectionChangedHistory);
                args.OldItems.OfType<INotifyPropertyChangedEx>().ToList().ForEach(x => x.PropertyChangedEx -= ObjectOnPropertyChangedEx);
            }
        }

        private void DataSetChangedNotifyOnColumnChanged(object sender, ColumnPropertiesChangedArgs columnChangedArgs)
        {
            if (m_blockEvents)
                return;

            HistoryItem historyItem = new ColumnPropertiesChangedHistory(columnChangedArgs);
            PushHistoryItem(historyItem);
        }
        
        private void DataSetNotifyOnColumnDeleted(object sender, ColumnDeletedEventArgs columnEventArgs)
        {
            if (m_blockEvents)
                return;
            HistoryItem historyItem = new ColumnDeletedHistory(columnEventArgs);
            PushHistoryItem(historyItem);
        }

        private void DataSetNotifyOnColumnAdded(object sender, ColumnAddedEventArgs columnEventArgs)
        {
            if (m_blockEvents)
                return;
            HistoryItem historyItem = new ColumnAddedHistory(columnEventArgs);
            PushHistoryItem(historyItem);
        }

        private void DataSetNotifyOnCellChanged_Legacy(object sender, CellChangedEventArgs_Legacy e)
        {
            if (m_blockEvents)
                return;
            // The legacy cell event carries the cell, row, column and both values, and all of them
            // are stored in the entry.
            HistoryItem historyItem = new CellChangedHistory_Legacy(e.Cell, e.Row, e.Column, e.BeforeValue, e.AfterValue);
            PushHistoryItem(historyItem);
        }

        private void DataSetNotifyOnCellChanged(object sender, CellChangedEventArgs e)
        {
            if (m_blockEvents)
                return;
        }

        private void DataSetNotifyOnRowDeleted(object sender, RowEventArgs e)
        {
            if (m_blockEvents)
                return;
            HistoryItem historyItem = new RowDeletedHistory(e.Table, e.Row);
            PushHistoryItem(historyItem);
        }

        private void DataSetNotify_RowAdded(object sender, RowEventArgs e)
        {
            if (m_blockEvents)
                return;
            HistoryItem historyItem = new RowAddedHistory(e.Table, e.Row);
            PushHistoryItem(historyItem);
        }


        /// <summary>
        /// Covers the label template's own properties and each of its current items; items added
        /// later are picked up by Items_CollectionChanged.
        /// </summary>
        private void SubscribeToLabelTemplate(LabelTemplate2024 labelTemplate2024)
        {
            labelTemplate2024.PropertyChangedEx += ObjectOnPropertyChangedEx;
            labelTemplate2024.Items.ToList().ForEach(SubscribeToLabelItem);
        }

        /// <summary>
        /// Single handler for property changes of label templates, label items and collection
        /// members; each change becomes a PropertyChangedHistory.
        /// </summary>
        private void ObjectOnPropertyChangedEx(object sender, PropertyChangedEx e)
        {
            if (m_blockEvents)
                return;
            HistoryItem historyitem = new PropertyChangedHistory(sender, e.PropertyName, e.BeforeValue, e.AfterValue);
            PushHistoryItem(historyitem);
        }

        private void SubscribeToLabelItem(DiagramItem item)
        {
            // Only shape and image labels are tracked; property changes on other DiagramItem kinds
            // are not recorded.
            if (item is BaseShapeLabel shapeLabel)
                shapeLabel.PropertyChangedEx += ObjectOnPropertyChangedEx;
            else if (item is BaseImageLabel imageLabel)
                imageLabel.PropertyChangedEx += ObjectOnPropertyChangedEx;
        }

        private void UnSubscribeToLabelTemplate(LabelTemplate2024 labelTemplate)
        {
            labelTemplate.PropertyChangedEx -= ObjectOnPropertyChangedEx;
            labelTemplate.Items.ToList().ForEach(UnSubscribeToLabelItem);
            // The items handler is detached here as well, so callers that already removed it
            // separately remove it a second time; for a standard event this has no further effect.
            labelTemplate.Items.CollectionChanged -= Items_CollectionChanged;
        }
        
        private void UnSubscribeToLabelItem(DiagramItem item)
        {
            if (item is BaseShapeLabel shapeLabel)
                shapeLabel.PropertyChangedEx -= ObjectOnPropertyChangedEx;
            else if (item is BaseImageLabel imageLabel)
                imageLabel.PropertyChangedEx -= ObjectOnPropertyChangedEx;
        }


        private void PushHistoryItem(HistoryItem historyItem)
        {
            // While a macro is open, entries go into it, and the main list and view are left
            // untouched until EndMacro.
            if (m_currentCollection != null)
            {
                m_currentCollection.Items.Add(historyItem);
                return;
            }

            //В любом случае удаляем все последующие элементы
            while (CurrentPos != m_historyItems.Count - 1)
            {
                //Удалять звено из списка
                var lastIndex = m_historyItems.Count - 1;
                // The loop runs until CurrentPos is the last index. Example: with five entries and
                // CurrentPos 2 it removes indices 4 and then 3 from the list and the view, and the
                // new entry lands at index 3. With CurrentPos -1 the whole list is emptied.
                var lastItem = m_historyItems[lastIndex];
                m_historyItems.RemoveAt(lastIndex);
                m_historyViewForm.Remove(lastItem);
            }


            m_historyItems.Add(historyItem);
            m_historyViewForm.AddHistoryItem(historyItem);
            // Setting the position through the property also highlights the new entry in the view
            // form.
            CurrentPos = m_historyItems.Count - 1;

            OnPropertyChanged(nameof(CanRedo));
            OnPropertyChanged(nameof(CanUndo));
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Meant for a using block, so recording resumes even if an undo throws. Dispose sets the
        /// flag to false rather than restoring an earlier value.
        /// </summary>
        public class EventBlock : IDisposable
        {
            private readonly HistoryManager m_manager;

            public EventBlock(HistoryManager manager)
            {
                manager.m_blockEvents = true;
                m_manager = manager;
            }

            public void Dispose()
            {
                m_manager.m_blockEvents = false;
            }
        }
    }
}
