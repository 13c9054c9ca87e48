/*
 * Immutable entry for a data package: a file name, a directory inside the archive and the raw
 * bytes.
 */
using System.IO;

namespace SimplePacking.Model.Common.Services.DataPackage
{
    /// <summary>
    /// Файл выгрузки
    /// </summary>
    public class DataPackageFile
    {
        /// <summary>
        /// Название директории
        /// </summary>
        public string Directory { get; }

        /// <summary>
        /// Имя файла + расширение
        /// </summary>
        public string FileName { get; }

        /// <summary>
        /// Данные
        /// </summary>
        public byte[] Data { get; }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <param name="directory">Директория в архиве</param>
        /// <param name="data">Данные</param>
        public DataPackageFile(string fileName, string directory, byte[] data)
        {
            // Values are stored as given, without null checks, and the array is kept by reference.
            // SpbCreator passes an empty directory for both of its files.
            Directory = directory;
            FileName = fileName;
            Data = data;
        }
    }
}
