// Stand-in for the host application: its layout window, which holds instruments, paints them and routes mouse,
// keys and focus to them, and the catalogue entry that the host's instrument list shows.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using torneTec.Common.Keyboard;
using torneTec.Instrumentation;
using torneTec.Visualization.Base;
using torneTec.Visualization.Instruments.MFCDeserialization;

namespace torneTec.Visualization.Layouter
{
	public interface IBackground { }
	public interface IBorder { }
	public interface ICaptionCollection { }
	public interface IOpEltCollection { }

	/// <summary>
	/// The region of an instrument that a point hits.
	/// </summary>
	public enum InstrRegionType
	{
		Outside,
		ContainerControlRect,
		CaptionIDToolTip
	}

	/// <summary>
	/// The host's layout window: holds the instruments in z-order, the first at the bottom.
	/// </summary>
	public class LayoutWindow : Control
	{
		#region Fields
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_KEYUP = 0x0101;

		private readonly List<ConnectableInstrument> m_Instruments = new List<ConnectableInstrument>();
		private readonly List<ConnectableInstrument> m_Selection = new List<ConnectableInstrument>();
		private ConnectableInstrument m_Focused;
		private ColorProvider m_ColorProvider = new ColorProvider();
		private int m_LastUniqueID;
		internal ConnectableInstrument m_Capture;
		#endregion

		#region Properties
		/// <summary>Gets the instruments, the bottom one first.</summary>
		public IList<ConnectableInstrument> Instruments
		{
			get { return m_Instruments.AsReadOnly(); }
		}

		/// <summary>Gets or sets the colour scheme; a new one makes each instrument invalidate itself.</summary>
		public ColorProvider ColorProvider
		{
			get { return m_ColorProvider; }
			set
			{
				m_ColorProvider = value;
				foreach (ConnectableInstrument instrument in m_Instruments)
					instrument.PerformInvalidation();
			}
		}
		#endregion

		#region Instruments
		/// <summary>Adds an instrument: unique id, default extent if it has none, then OnEndCreating.</summary>
		public void Add(ConnectableInstrument instrument)
		{
			instrument.m_UniqueID = ++m_LastUniqueID;
			instrument.m_Layout = this;
			if (instrument.Position.IsEmpty)
			{
				InstrumentAttributesAttribute attributes = InstrumentAttributesAttribute.Of(instrument.GetType());
				instrument.SetExtent(new Rectangle(attributes.DefaultPositionX, attributes.DefaultPositionY, attributes.DefaultWidth, attributes.DefaultHeight));
			}
			m_Instruments.Add(instrument);
			instrument.OnEndCreating();
			Invalidate();
		}

		/// <summary>Imports an instrument from a legacy layout stream, then adds it.</summary>
		public void Import(ConnectableInstrument instrument, Stream stream)
		{
			ComStream comStream = new ComStream(stream);
			BaseControlReader reader = instrument.GetReader(instrument.GetType().GUID, comStream);
			reader.DoPropExchange(comStream);
			instrument.InitializeInstrumentFromReader(reader);
			Add(instrument);
		}

		/// <summary>Deletes an instrument; it is invalid afterwards.</summary>
		public void Delete(ConnectableInstrument instrument)
		{
			instrument.OnStartDeleting();
			m_Instruments.Remove(instrument);
			m_Selection.Remove(instrument);
			if (m_Focused == instrument)
				m_Focused = null;
			if (m_Capture == instrument)
				m_Capture = null;
			instrument.m_Layout = null;
			instrument.m_IsValid = false;
			Invalidate();
		}

		internal bool IsSelected(ConnectableInstrument instrument)
		{
			return m_Selection.Contains(instrument);
		}

		internal void Select(ConnectableInstrument instrument, bool multi)
		{
			if (!multi)
				m_Selection.Clear();
			if (!m_Selection.Contains(instrument))
				m_Selection.Add(instrument);
			Invalidate();
		}

		internal void Deselect(ConnectableInstrument instrument)
		{
			m_Selection.Remove(instrument);
			Invalidate();
		}

		internal void MoveZOrder(ConnectableInstrument instrument, int offset)
		{
			long index = (long)m_Instruments.IndexOf(instrument) + offset;
			m_Instruments.Remove(instrument);
			m_Instruments.Insert((int)Math.Max(0, Math.Min(m_Instruments.Count, index)), instrument);
			Invalidate();
		}

		/// <summary>Hands a command to the focused instrument; true if it handled it.</summary>
		internal bool HandleCommand(uint commandID)
		{
			return m_Focused != null && m_Focused.IsCommandIDSupported(commandID) != CommandIDSupportedType.NotSupported && m_Focused.HandleCommandMessage(commandID);
		}

		// The topmost instrument that the point hits, or null.
		private ConnectableInstrument HitTest(Point point, out InstrRegionType region)
		{
			for (int i = m_Instruments.Count - 1; i >= 0; i--)
			{
				region = m_Instruments[i].QueryHitPointEx(point);
				if (region != InstrRegionType.Outside)
					return m_Instruments[i];
			}
			region = InstrRegionType.Outside;
			return null;
		}

		// The instrument that takes a mouse release or double click: the capturing one, else the one hit outside its container area.
		private ConnectableInstrument MouseTarget(Point point)
		{
			if (m_Capture != null)
				return m_Capture;
			InstrRegionType region;
			ConnectableInstrument hit = HitTest(point, out region);
			return region == InstrRegionType.ContainerControlRect ? null : hit;
		}
		#endregion

		#region Overrides
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach (ConnectableInstrument instrument in m_Instruments)
				instrument.Draw(e);
			foreach (ConnectableInstrument instrument in m_Selection)
			{
				using (Region region = instrument.GetSelectionRegion())
					e.Graphics.FillRegion(Brushes.Black, region);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			InstrRegionType region;
			ConnectableInstrument hit = HitTest(e.Location, out region);
			if (region == InstrRegionType.ContainerControlRect)
			{
				Select(hit, false);
			}
			else if (hit != null)
			{
				m_Focused = hit;
				hit.OnMouseDown(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			MouseTarget(e.Location)?.OnMouseUp(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			MouseTarget(e.Location)?.OnMouseDoubleClick(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			m_Focused?.OnContainerWindowLostFocus(IntPtr.Zero);
		}

		/// <summary>Key down goes to the focused instrument before anything else.</summary>
		public override bool PreProcessMessage(ref Message msg)
		{
			return (msg.Msg == WM_KEYDOWN && PreFilterKey(msg)) || base.PreProcessMessage(ref msg);
		}

		/// <summary>Key up, which Mono does not preprocess, goes to the focused instrument when it reaches the window.</summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg != WM_KEYUP || !PreFilterKey(m))
				base.WndProc(ref m);
		}

		private bool PreFilterKey(Message msg)
		{
			bool terminate = false;
			if (m_Focused != null)
			{
				KeyboardManager.CommandTarget = this;
				m_Focused.PreFilterMessage(msg, ref terminate);
			}
			return terminate;
		}
		#endregion
	}

	/// <summary>
	/// What the host's instrument list shows of an instrument type, read from its InstrumentAttributes.
	/// </summary>
	public class InstrumentCatalogEntry
	{
		/// <summary>Reads display name and description from the type's resources, and copies the icon.</summary>
		public InstrumentCatalogEntry(Type instrumentType)
		{
			InstrumentAttributesAttribute attributes = InstrumentAttributesAttribute.Of(instrumentType);
			ResourceManager resources = new ResourceManager(instrumentType.Namespace + ".Properties.Resources", instrumentType.Assembly);
			DisplayName = resources.GetString(attributes.DisplayNameResourceKey);
			Description = resources.GetString(attributes.DescriptionResourceKey);
			IInstrumentIcon icon = (IInstrumentIcon)Activator.CreateInstance(attributes.Icon);
			Icon = (Icon)icon.Icon.Clone();
			(icon as IDisposable)?.Dispose();
		}

		public string DisplayName { get; }
		public string Description { get; }
		public Icon Icon { get; }
	}
}
