/*
 * License data deserialized from the licensing server's info reply: the device limit, the expiry
 * and the registered devices.
 */
using System;
using System.Collections.Generic;

namespace SimplePacking.Model.Services.License
{
    public class LicenseInfo
    {
        public int DevicesLimit { get; set; }

        public DateTime ExpiresAt { get; set; }

        public List<Device>? Devices { get; set; }
    }
}
