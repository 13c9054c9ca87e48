using System.IO;

namespace Melvania.ScaleLib.ScalePlugins.Emulator
{
    /// <summary>
    /// Соединение эмулятора весов: устройства нет, открывать нечего, поток пустой.
    /// </summary>
    internal sealed class Connection : Melvania.ScaleLib.Scale.IScaleConnection
    {
        public void Open()
        {
        }

        public Stream GetStream()
        {
            return Stream.Null;
        }

        public void Dispose()
        {
        }
    }
}
