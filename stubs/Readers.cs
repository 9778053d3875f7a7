// Stand-in for the host application: the readers of legacy layouts, in the stand-in's own format.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace torneTec.Visualization.Instruments.MFCDeserialization
{
	/// <summary>
	/// Reads an instrument from a legacy layout stream.
	/// </summary>
	public abstract class BaseControlReader
	{
		/// <summary>Gets the extent that was read.</summary>
		public Rectangle Extent { get; protected set; }

		public abstract void InitializeInstrumentElementReaders();
		public abstract ValueReader GetValueReader();
		public abstract void DoPropExchange(IStream streamToRead);
	}

	/// <summary>
	/// Reads a windowless control: its extent, then the part of its value reader.
	/// </summary>
	public abstract class WindowlessControlReader : BaseControlReader
	{
		protected WindowlessControlReader(IStream streamToRead) { }

		/// <summary>Reads the extent (x, y, width, height as Int32), then lets the value reader read its part.</summary>
		public override void DoPropExchange(IStream streamToRead)
		{
			int x = BaseTypeReader.ReadInt32(streamToRead);
			int y = BaseTypeReader.ReadInt32(streamToRead);
			int width = BaseTypeReader.ReadInt32(streamToRead);
			int height = BaseTypeReader.ReadInt32(streamToRead);
			Extent = new Rectangle(x, y, width, height);
			GetValueReader().DoPropExchange(streamToRead);
		}
	}

	/// <summary>
	/// Reads the value part of an instrument; in the stand-in's format that part is empty.
	/// </summary>
	public abstract class ValueReader
	{
		public virtual void DoPropExchange(IStream streamToRead) { }
	}

	/// <summary>
	/// Reads little-endian values.
	/// </summary>
	public static class BaseTypeReader
	{
		public static int ReadInt32(IStream streamToRead)
		{
			return BitConverter.ToInt32(Read(streamToRead, 4), 0);
		}

		public static double ReadDouble(IStream streamToRead)
		{
			return BitConverter.ToDouble(Read(streamToRead, 8), 0);
		}

		/// <summary>Reads 4 bytes; non-zero is true.</summary>
		public static bool ReadBool(IStream streamToRead)
		{
			return ReadInt32(streamToRead) != 0;
		}

		private static byte[] Read(IStream streamToRead, int count)
		{
			byte[] buffer = new byte[count];
			streamToRead.Read(buffer, count, IntPtr.Zero);
			return buffer;
		}
	}

	/// <summary>
	/// An <see cref="IStream"/> over a <see cref="Stream"/>, for reading.
	/// </summary>
	public class ComStream : IStream
	{
		private readonly Stream m_Stream;

		public ComStream(Stream stream)
		{
			m_Stream = stream;
		}

		public void Read(byte[] pv, int cb, IntPtr pcbRead)
		{
			int read = m_Stream.Read(pv, 0, cb);
			if (pcbRead != IntPtr.Zero)
				Marshal.WriteInt32(pcbRead, read);
		}

		public void Write(byte[] pv, int cb, IntPtr pcbWritten) { throw new NotSupportedException(); }
		public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { throw new NotSupportedException(); }
		public void SetSize(long libNewSize) { throw new NotSupportedException(); }
		public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
		public void Commit(int grfCommitFlags) { throw new NotSupportedException(); }
		public void Revert() { throw new NotSupportedException(); }
		public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
		public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
		public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag) { throw new NotSupportedException(); }
		public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
	}
}

namespace torneTec.Instrumentation.ValueMode
{
	using torneTec.Visualization.Instruments.MFCDeserialization;

	/// <summary>
	/// Reads the value part of a ValueModeDataRecycler.
	/// </summary>
	public class ValueModeDataRecyclerReader : ValueReader
	{
	}
}
