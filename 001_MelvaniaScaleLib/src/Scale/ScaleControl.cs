using System;
using System.Threading;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Реализация интерфейса управления весами
    /// </summary>
    internal sealed class ScaleControl : IScaleControl
    {
        /// <summary>
        /// Соединение с весами
        /// </summary>
        private readonly IScaleConnection _scaleConnection;

        /// <summary>
        /// Экземпляр для работы с весами
        /// </summary>
        private readonly Melvania.ScaleLib.Scale.IScale _iscale;

        /// <summary>
        /// Поток опроса весов
        /// </summary>
        private Thread _thread;

        /// <summary>
        /// Событие о выходе из потока
        /// </summary>
        private readonly ManualResetEventSlim _exitEvent = new ManualResetEventSlim(false);

        /// <inheritdoc cref="IScaleControl.WeightChanged"/>
        public event EventHandler<WeightChangedEventArgs> WeightChanged;

        /// <inheritdoc cref="IScaleControl.Scale"/>
        public Melvania.ScaleLib.Scale.IScale Scale => _iscale;

        /// <inheritdoc cref="IScaleControl.Weight"/>
        public ScaleLib.Scale.WeightInfo Weight { get; private set; }

        /// <summary>
        /// GetScaleById throws on a malformed GUID and returns null for an unknown one, and this
        /// constructor does not check for null.
        /// </summary>
        public ScaleControl(string scaleId, IScaleConnection scaleConnection)
        {
            _iscale = ScaleEnumerator.GetScaleById(scaleId);
            // The emulator needs no device, so it gets a connection that opens nothing.
            _scaleConnection = _iscale is ScalePlugins.Emulator.Scale ? new ScalePlugins.Emulator.Connection() : scaleConnection;
            // The thread is created once, so Start can be called only once.
            _thread = new Thread(ThreadProc) { Name = nameof(ScaleControl) };
        }

        /// <inheritdoc cref="IScaleControl.Start"/>
        public void Start()
        {
            // Returns at once; connecting and polling happen on the background thread.
            _thread.Start();
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            // Signal before Join so both the reconnect wait and the poll wait return promptly.
            _exitEvent?.Set();

            if (_thread?.IsAlive == true)
                _thread.Join();

            // Disposed only after Join, because the thread is still waiting on the event until
            // then.
            _exitEvent?.Dispose();

            // Stops the plugin's reader before the underlying connection is disposed.
            _iscale?.SetStream(null);

            _scaleConnection.Dispose();
        }

        /// <summary>
        /// Метод потока для опроса весов
        /// </summary>
        private void ThreadProc()
        {
            // Пробуем открыть соединение до закрытия
            while (true)
            {
                try
                {
                    // Any failure is retried once a second until an open succeeds or Dispose is
                    // requested.
                    _scaleConnection.Open();
                    _iscale.SetStream(_scaleConnection.GetStream());
                    break;
                }
                catch (Exception)
                {
                    // Выходим при закрытии
                    if (_exitEvent.Wait(1000))
                        return;
                }
            }

            // Опрашиваем весы раз в 0.1 секунды
            while (true)
            {
                // Выходим при закрытии
                if (_exitEvent.Wait(100))
                    return;

                // This polls the plugin's cached value; the plugin's own thread is what reads the
                // device.
                var weightInfo = _iscale.GetWeightInfo();
                if (Weight == null)
                {
                    // Не отправляем, если оба результата - null
                    if (weightInfo == null)
                        continue;
                }
                else
                {
                    // Особый случай для MassaK_PTB: всегда оповещаем по событию, т.к. объект, возвращаемый весами, может быть бессмысленным для сравнения
                    var alwaysTriggerEvent = _iscale.Id.Equals(ScalePlugins.MassaK_PTB.Scale.Guid);

                    // Иначе сравниваем результаты
                    if (!alwaysTriggerEvent && Weight.Equals(weightInfo))
                        continue;
                }

                // A change includes going from a value to null, so subscribers may receive null
                // WeightInfo.
                Weight = weightInfo;

                // Raised on the polling thread, so handlers must marshal to the UI thread
                // themselves.
                WeightChanged?.Invoke(this, new WeightChangedEventArgs(Weight));
            }
        }
    }
}
