/*
 * A type converter that reports conversion from int and to int only, and keeps the Project it was
 * built with.
 */
using System;
using System.ComponentModel;
using Common;

namespace SimplePacking.Label.Sticker.Views
{
    public class PrinterToScreenConverter : TypeConverter
    {
        private readonly Project m_project;

        public PrinterToScreenConverter(Project project)
        {
            m_project = project;
            m_pr = project;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(int);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(int);
        }

        /// <summary>
        /// Static, so each new converter overwrites it and it holds the project of the most
        /// recently constructed instance.
        /// </summary>
        private static Project m_pr;
    }
}
