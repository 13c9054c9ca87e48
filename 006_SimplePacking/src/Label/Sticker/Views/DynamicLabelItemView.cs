/*
 * Adds a cached display value to label item views whose content depends on project data. The
 * constructor copies the item's Value. It then refreshes that copy and repaints whenever the item,
 * or any variable in the project's five variable collections, reports a Value change, and whenever
 * the selected operator, product or tara changes. Variables added to those collections later are
 * subscribed as they arrive.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Common;
using Common.Label;

namespace SimplePacking.Label.Sticker.Views
{
    public abstract class DynamicLabelItemView : BaseLabelItemView
    {
        /// <summary>
        /// Cached copy of the item's Value, which subclasses read through LabelItemValue; only the
        /// handlers below update it.
        /// </summary>
        private string m_value;

        protected string LabelItemValue
        {
            get
            {
                return m_value;
            }
        }

        protected DynamicLabelItemView(Project project, DynamicLabelItem labelItem) : base(project, labelItem)
        {
            m_value = labelItem.Value;
            labelItem.PropertyChanged += VariableOnPropertyChanged;

            project.SelectedOperatorChanged += ProjectChanged;
            project.SelectedProductChanged += ProjectChanged;
            project.SelectedTaraChanged += ProjectChanged;

            SubscribeToVariableCollection(project.PortionVariables);
            SubscribeToVariableCollection(project.BoxVariables);
            SubscribeToVariableCollection(project.ContainterVariables);
            SubscribeToVariableCollection(project.OperatorVariables);
            SubscribeToVariableCollection(project.UserRequestVariables);
        }

        private void SubscribeToVariableCollection(System.Collections.ObjectModel.ObservableCollection<Variable> observableCollection)
        {
            observableCollection.CollectionChanged += ObservableCollectionOnCollectionChanged;
            observableCollection.ToList().ForEach(var => var.PropertyChanged += VariableOnPropertyChanged);
        }

        private void ObservableCollectionOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Only Add actions subscribe the new items; other actions, such as Remove or Reset,
            // leave the existing subscriptions as they are.
            if (notifyCollectionChangedEventArgs.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                notifyCollectionChangedEventArgs.NewItems.OfType<Variable>().ToList().ForEach(var => var.PropertyChanged += VariableOnPropertyChanged);
            }
        }

        private void VariableOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Property changes other than Value are ignored. The cast is valid because the
            // constructor accepts only a DynamicLabelItem.
            if (propertyChangedEventArgs.PropertyName == "Value")
            {
                m_value = ((DynamicLabelItem)LabelItem).Value;
                Invalidate();
            }
        }

        private void ProjectChanged(object sender, EventArgs eventArgs)
        {
            m_value = ((DynamicLabelItem)LabelItem).Value;
            Invalidate();
        }
    }
}
