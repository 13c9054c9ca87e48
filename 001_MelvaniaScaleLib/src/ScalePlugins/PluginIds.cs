// Plugins whose protocol is not in this source: only their ids, which the port table, ScaleControl and the operator model name.
using System;

namespace Melvania.ScaleLib.ScalePlugins.ATB
{
    /// <summary>
    /// Each class is called Scale in a namespace of its own, like the emulator's plugin class, so
    /// only the namespace tells the plugins apart; its one member is the id.
    /// </summary>
    public static class Scale
    {
        /// <summary>
        /// The getter parses the literal on every read. Guid is a value type compared by value, so
        /// every read equals every other read and any value held from an earlier read.
        /// </summary>
        public static Guid Guid { get { return new Guid("{f8e5dff1-4a1b-4cbf-ab9e-a929d8515e12}"); } }
    }
}

namespace Melvania.ScaleLib.ScalePlugins.ATB_1K
{
    public static class Scale
    {
        public static Guid Guid { get { return new Guid("{df3ee453-9f24-41a8-b1ca-aef1ab4e5054}"); } }
    }
}

namespace Melvania.ScaleLib.ScalePlugins.MassaK_PTB
{
    public static class Scale
    {
        public static Guid Guid { get { return new Guid("{78d60edf-2610-4117-94a6-8f0ed8927148}"); } }
    }
}

namespace Melvania.ScaleLib.ScalePlugins.MassaK_Rseries
{
    public static class Scale
    {
        public static Guid Guid { get { return new Guid("{28d761a6-c740-4d8c-8bba-a51e1b4371c4}"); } }
    }
}

namespace Melvania.ScaleLib.ScalePlugins.Mera_Auto
{
    public static class Scale
    {
        public static Guid Guid { get { return new Guid("{622d885a-a9ae-43d5-bb3a-357b42f81c40}"); } }
    }
}

namespace Melvania.ScaleLib.ScalePlugins.ShekelMERAV
{
    public static class Scale
    {
        public static Guid Guid { get { return new Guid("{fe30a280-eb23-4aea-b170-1784e19ffcbd}"); } }
    }
}

namespace Melvania.ScaleLib.ScalePlugins.ModBusDynamic
{
    /// <summary>
    /// ModBusDynamic and ModBusDynamic2 are separate entries with ids of their own, so an id of one
    /// never matches the other.
    /// </summary>
    public static class Scale
    {
        public static Guid Guid { get { return new Guid("{bb27ce97-85db-4e7a-b638-d4fcbf8ed3f5}"); } }
    }
}

namespace Melvania.ScaleLib.ScalePlugins.ModBusDynamic2
{
    public static class Scale
    {
        public static Guid Guid { get { return new Guid("{ec49684a-ee59-4b9e-a955-b8879579b422}"); } }
    }
}

namespace Melvania.ScaleLib.ScalePlugins.Microsim
{
    public static class Scale
    {
        public static Guid Guid { get { return new Guid("{a32bbf3f-dcf8-45ab-b010-c7ed1d022cbe}"); } }
    }
}

namespace Melvania.ScaleLib.ScalePlugins.CAS_PB
{
    public static class Scale
    {
        /// <summary>
        /// If a literal here changes, a value held from before the change no longer equals the
        /// property, because ids match only when all their bytes are equal.
        /// </summary>
        public static Guid Guid { get { return new Guid("{c98c38e0-0c9a-4d76-af06-453b66a8072f}"); } }
    }
}
