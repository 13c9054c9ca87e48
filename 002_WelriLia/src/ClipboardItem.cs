using System;
using System.Linq;

namespace WelriLia
{
	/// <summary>
	/// A copied label element: its type and its binary-serialized bytes. Two items are equal when
	/// both the type and the bytes are, so copying the same element twice keeps one entry.
	/// </summary>
	[Serializable]
	public class ClipboardItem
	{
		public Type Type { get; set; }

		public byte[] Data { get; set; }

		public override bool Equals(object obj)
		{
			return obj is ClipboardItem other && other.Type == Type
				&& (other.Data == Data || (other.Data != null && Data != null && other.Data.SequenceEqual(Data)));
		}

		public override int GetHashCode()
		{
			return (Type?.GetHashCode() ?? 0) ^ (Data?.Length ?? 0);
		}
	}
}
