/*
 * Holds connection settings and an access token with its creation time, and the whole object can
 * be serialized. Only IsSandbox notifies listeners when it changes; assigning any other property
 * raises no event.
 */
using HonestSign.Models;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace HonestSign
{
    [Serializable]
    public class Settings : INotifyPropertyChanged
    {
        public Guid Id { get; set; }
        public string OMSId { get; set; }
        public string ConnIdentifier { get; set; }
        public string Certificate { get; set; }
        private bool _isSandbox;
        public bool IsSandbox
        {
            get => _isSandbox;
            set
            {
                // Skipping equal values means listeners are not notified when nothing has changed.
                if (_isSandbox != value)
                {
                    _isSandbox = value;
                    OnPropertyChanged(nameof(IsSandbox));
                }
            }
        }
        public string Token { get; set; }
        public DateTime TokenCreateDateTime { get; set; }
        public ProductGroupItem ProductGroup { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// If a caller passes no name, the compiler fills in the caller's own member name. When
        /// nothing is subscribed, no event is raised.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
