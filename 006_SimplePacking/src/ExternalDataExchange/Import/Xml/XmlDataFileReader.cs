/*
 * Loads an XML data file and returns its root element for import, while Constants lists the table
 * names the import recognizes. The reader refuses DTDs, resolves no external resources and drops
 * insignificant whitespace; any failure surfaces as an ImportXmlException.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using SimplePacking.Exceptions;

namespace SimplePacking.ExternalDataExchange.Import.Xml
{
    internal static class Constants
    {
        /// <summary>
        /// The getter builds a new array on every access, so a caller changing the returned array
        /// does not affect other callers.
        /// </summary>
        public static string[] SupportedTables => new[] { "Products", "Operators", "ProductTypes", "Containers" };
    }

    internal class XmlDataFileReader
    {
        public XElement GetXmlRoot(string filePath)
        {
            try
            {
                var settings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Prohibit,
                    XmlResolver = null,
                    IgnoreWhitespace = true
                };

                XDocument xDocument;
                using (var reader = XmlReader.Create(filePath, settings))
                    xDocument = XDocument.Load(reader);

                if (xDocument.Root == null)
                    throw new ImportXmlException("В файле отсутствуют данные");

                return xDocument.Root;
            }
            catch (Exception exception)
            {
                // The missing-root ImportXmlException thrown above is caught here too, so callers
                // receive it wrapped as the general load error, with the original as the inner
                // exception.
                throw new ImportXmlException("Ошибка загрузки данных XML", exception);
            }
        }
    }
}
