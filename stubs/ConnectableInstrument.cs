// Stand-in for the host application: the instrument core that a plug-in instrument derives from.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Serialization;
using System.Windows.Forms;
using torneTec.Common.Automation;
using torneTec.Common.Keyboard;
using torneTec.Common.Types.Automation.Events;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.MFCDeserialization;
using torneTec.Visualization.Layouter;

namespace torneTec.Visualization.Base
{
	/// <summary>
	/// The instrument core: extent, state, connection, input, drawing and automation of an instrument in a layout window.
	/// </summary>
	[Serializable]
	public abstract class ConnectableInstrument : ISerializable, IInstrumentCoreInternal, IZOrderInternal, INotifyPropertyChanged
	{
		#region Fields
		private string m_Name;
		private Rectangle m_Extent;
		private ConnectionObject m_ConnectionObject;
		private bool m_IsActive = true;
		private bool m_IsMainItem;
		internal bool m_IsValid = true;
		internal int m_UniqueID;
		internal LayoutWindow m_Layout;
		#endregion

		/// <summary>Raised by <see cref="FirePropertyChanged"/>.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#region Constructors
		/// <summary>Creates an instrument with its connection object.</summary>
		protected ConnectableInstrument()
		{
			m_Name = GetType().Name;
			m_ConnectionObject = CreateConnectionObject();
		}

		/// <summary>The deserialization constructor: name, extent and connection object.</summary>
		protected ConnectableInstrument(SerializationInfo info, StreamingContext context)
		{
			m_Name = info.GetString("Name");
			m_Extent = (Rectangle)info.GetValue("Extent", typeof(Rectangle));
			m_ConnectionObject = (ConnectionObject)info.GetValue("ConnectionObject", typeof(ConnectionObject));
			m_ConnectionObject.Owner = this;
		}
		#endregion

		#region Properties
		[Browsable(false)]
		public Rectangle Position
		{
			get { return m_Extent; }
		}

		[Browsable(false)]
		public Rectangle InnerExtent
		{
			get { return m_Extent; }
		}

		[Browsable(false)]
		public ConnectionObject ConnectionObjectInternal
		{
			get { return m_ConnectionObject; }
		}

		[Browsable(false)]
		public bool IsValid
		{
			get { return m_IsValid; }
		}

		[Browsable(false)]
		public bool Modified { get; private set; }

		/// <summary>Gets or sets whether the instrument is active.</summary>
		[Browsable(false)]
		public bool IsActive
		{
			get { return m_IsActive; }
			set
			{
				if (m_IsActive != value)
				{
					m_IsActive = value;
					OnActiveStateChanged(this, new ActiveStateChangedEventArgs(value));
				}
			}
		}

		[Browsable(false)]
		public ColorProvider ColorProvider
		{
			get { return m_Layout != null ? m_Layout.ColorProvider : null; }
		}

		public bool UseCustomColors { get; set; }

		public bool UseCustomFonts { get; set; }

		/// <summary>Gets the keyboard context, named after the instrument type.</summary>
		[Browsable(false)]
		public virtual IKeyboardContext KeyboardContext
		{
			get { return new KeyboardContextImpl(GetType().Name); }
		}
		#endregion

		#region Methods
		/// <summary><see cref="ISerializable.GetObjectData"/>.</summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Name", m_Name);
			info.AddValue("Extent", m_Extent);
			info.AddValue("ConnectionObject", m_ConnectionObject);
		}

		protected void FirePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected void SetModified()
		{
			Modified = true;
		}

		protected void Invalidate()
		{
			Invalidate(m_Extent);
		}

		protected void Invalidate(Rectangle rect)
		{
			if (m_Layout != null)
				m_Layout.Invalidate(rect);
		}

		protected void SetCapture()
		{
			if (m_Layout != null)
				m_Layout.m_Capture = this;
		}

		protected void ReleaseCapture()
		{
			if (m_Layout != null && m_Layout.m_Capture == this)
				m_Layout.m_Capture = null;
		}

		protected internal abstract ConnectionObject CreateConnectionObject();
		protected internal abstract IBackground CreateBackground();
		protected internal abstract IBorder CreateBorder();
		protected internal abstract ICaptionCollection CreateCaptionCollection();
		protected internal abstract IOpEltCollection CreateOpEltCollection();
		protected internal abstract BaseControlReader GetReader(Guid instrumentType, IStream streamToRead);

		protected internal virtual void OnEndCreating() { }
		protected internal virtual void OnStartDeleting() { }
		protected internal virtual void OnActiveStateChanged(object sender, ActiveStateChangedEventArgs e)
		{
			Invalidate();
		}

		protected internal virtual void OnMouseDown(MouseEventArgs e) { }
		protected internal virtual void OnMouseUp(MouseEventArgs e) { }
		protected internal virtual void OnMouseDoubleClick(MouseEventArgs e) { }
		protected internal virtual void PreFilterMessage(Message msg, ref bool terminate) { }
		protected internal virtual void OnContainerWindowLostFocus(IntPtr hWndGetFocus) { }
		protected internal virtual void Draw(PaintEventArgs e) { }

		protected internal virtual bool HandleCommandMessage(uint message)
		{
			return false;
		}

		/// <summary>A command that a loaded key binding names is supported by instrument and container.</summary>
		public virtual CommandIDSupportedType IsCommandIDSupported(uint commandID)
		{
			return KeyboardManager.IsCommandBound(commandID) ? CommandIDSupportedType.SupportedByInstrumentAndContainer : CommandIDSupportedType.NotSupported;
		}

		public virtual InstrRegionType QueryHitPointEx(Point point)
		{
			return m_Extent.Contains(point) ? InstrRegionType.ContainerControlRect : InstrRegionType.Outside;
		}

		public virtual Region GetSelectionRegion()
		{
			return new Region(m_Extent);
		}

		/// <summary>Sets the extent and returns the old one.</summary>
		protected internal virtual Rectangle SetExtent(Rectangle extentRect)
		{
			Rectangle oldExtent = m_Extent;
			m_Extent = extentRect;
			return oldExtent;
		}

		protected internal virtual void PerformInvalidation()
		{
			Invalidate();
		}

		/// <summary>Applies the extent that the reader read.</summary>
		public virtual void InitializeInstrumentFromReader(BaseControlReader instrumentReader)
		{
			SetExtent(instrumentReader.Extent);
		}
		#endregion

		#region IInstrumentCoreInternal, IZOrderInternal
		string IInstrumentCoreInternal.Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		string IInstrumentCoreInternal.TypeName
		{
			get { return InstrumentAttributesAttribute.Of(GetType()).Name; }
		}

		IRectangle IInstrumentCoreInternal.Position
		{
			get { return new AutomationRectangle(m_Extent); }
		}

		int IInstrumentCoreInternal.UniqueID
		{
			get { return m_UniqueID; }
		}

		object IInstrumentCoreInternal.Parent
		{
			get { return m_Layout; }
		}

		bool IInstrumentCoreInternal.Selected
		{
			get { return m_Layout != null && m_Layout.IsSelected(this); }
		}

		bool IInstrumentCoreInternal.IsMainItem
		{
			get { return m_IsMainItem; }
			set { m_IsMainItem = value; }
		}

		bool IInstrumentCoreInternal.Active
		{
			get { return IsActive; }
			set { IsActive = value; }
		}

		void IInstrumentCoreInternal.Delete()
		{
			m_Layout?.Delete(this);
		}

		void IInstrumentCoreInternal.Deselect()
		{
			m_Layout?.Deselect(this);
		}

		void IInstrumentCoreInternal.Select()
		{
			m_Layout?.Select(this, false);
		}

		void IInstrumentCoreInternal.SelectMulti()
		{
			m_Layout?.Select(this, true);
		}

		void IZOrderInternal.MoveDown()
		{
			m_Layout?.MoveZOrder(this, -1);
		}

		void IZOrderInternal.MoveUp()
		{
			m_Layout?.MoveZOrder(this, 1);
		}

		void IZOrderInternal.MoveToTop()
		{
			m_Layout?.MoveZOrder(this, int.MaxValue);
		}

		void IZOrderInternal.MoveToBottom()
		{
			m_Layout?.MoveZOrder(this, int.MinValue);
		}

		private class AutomationRectangle : IRectangle
		{
			private readonly Rectangle m_Rectangle;

			public AutomationRectangle(Rectangle rectangle)
			{
				m_Rectangle = rectangle;
			}

			public int Left { get { return m_Rectangle.Left; } }
			public int Top { get { return m_Rectangle.Top; } }
			public int Width { get { return m_Rectangle.Width; } }
			public int Height { get { return m_Rectangle.Height; } }
		}
		#endregion
	}
}

namespace torneTec.Visualization
{
	using torneTec.Common.Automation.Enums;
	using torneTec.Common.VariableAccessLib;
	using torneTec.Visualization.Automation;
	using torneTec.Visualization.Base;

	/// <summary>
	/// An instrument with one main variable: automation of that variable and its value.
	/// </summary>
	[Serializable]
	public abstract class SingleConnectionInstrumentAdditionalWrite : ConnectableInstrument, ISupportsAdditionalWriteVariablesInternal, ISupportsMainVariableInternal, ISupportsValueAsDoubleInternal, ISupportsWriteModeInternal
	{
		private WriteMode m_WriteMode;

		protected SingleConnectionInstrumentAdditionalWrite() { }

		protected SingleConnectionInstrumentAdditionalWrite(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

		private VariableManager MainVariableManager
		{
			get { return (VariableManager)ConnectionObjectInternal.GetAllVariableManagersInternal()[0]; }
		}

		IViAdditionalWriteVariables ISupportsAdditionalWriteVariablesInternal.AdditionalWriteVariables
		{
			get { return ConnectionObjectInternal as IViAdditionalWriteVariables; }
		}

		object ISupportsMainVariableInternal.MainVariable
		{
			get { return MainVariableManager.Variable; }
			set { ConnectionObjectInternal.Connect(new VaVariableInfos { (IVaVariableInfo)value }); }
		}

		object ISupportsMainVariableInternal.CustomValueConversion
		{
			get { return MainVariableManager; }
		}

		double ISupportsValueAsDoubleInternal.Value
		{
			get { return MainVariableManager.SourceValue; }
			set { MainVariableManager.SourceValue = value; }
		}

		WriteMode ISupportsWriteModeInternal.WriteMode
		{
			get { return m_WriteMode; }
			set { m_WriteMode = value; }
		}
	}

	/// <summary>
	/// Who handles a command.
	/// </summary>
	public enum CommandIDSupportedType
	{
		NotSupported,
		SupportedByContainer,
		SupportedByInstrumentAndContainer
	}

	/// <summary>
	/// The colours of the layout's colour scheme.
	/// </summary>
	public class ColorProvider
	{
		public Color Background { get; set; } = SystemColors.Window;
		public Color BackgroundSelected { get; set; } = SystemColors.Highlight;
		public Color ForegroundDisabledLeftUpUnSelected { get; set; } = SystemColors.ControlDark;
		public Color ForegroundDisabledRightDown { get; set; } = SystemColors.ControlDarkDark;
	}
}
