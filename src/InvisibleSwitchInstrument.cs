/*
 * Puts an invisible hit area on a layout that writes one of two configured values to its single
 * connected variable when the left mouse button or the Enter key is used on it. SwitchMode picks
 * the behaviour. CONSTANT writes the on value on release, SWITCH_RELEASE writes the on value on
 * press and the off value on release, and SWITCH_CLICK toggles between the two. Each value is kept
 * at both source and converted level, and the setters keep the two levels in step through the
 * VariableManager's quantize and conversion calls. Property-grid edits arrive through two
 * ValuePairConfigProvider objects whose events feed those same setters. The automation interface
 * re-dispatches calls through STAInvoker when needed, and ISerializable persists the mode, the
 * manager, the four values and the edit mode.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using torneTec.Visualization;
using torneTec.Visualization.Renderer;
using torneTec.Visualization.Layouter;
using torneTec.Visualization.PropertyGrid;
using torneTec.Visualization.Instruments.MFCDeserialization;
using torneTec.Visualization.Searching;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Automation;
using torneTec.Common.Automation;
using torneTec.Common.Automation.Enums;
using torneTec.Common.Keyboard;
using torneTec.Common.VariableAccessLib;
using torneTec.Common.Types.Automation.Events;
namespace torneTec.Visualization.Instruments
{
	/// <summary>
	/// Invisible instrument that writes configured values to its variable when it is clicked or operated via keyboard.
	/// </summary>
	[TypeConverter(typeof(InvisibleSwitchExpandableObjectConverter))]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IViInvisibleSwitchInstrument))]
	[Serializable()]
	[HelpID(503390214)]
	[ComVisible(true)]
	[ComSourceInterfaces(typeof(Automation.COMEvents.IViInvisibleSwitchInstrumentEvents))]
	[CLRAutomationEventInterface(typeof(IViInvisibleSwitchInstrumentEvents))]
	[InstrumentAttributes(
	typeof(InvisibleSwitchInstrument),
	CanRead = false,
	CanWrite = true,
	DefaultWidth = 80,
	DefaultHeight = 80,
	DefaultPositionX = 0,
	DefaultPositionY = 0,
	DisplayNameResourceKey = "INSTRUMENT_DISPLAYNAME_InvisibleSwitchInstrument",
	DescriptionResourceKey = "INSTRUMENT_DESCRIPTION_InvisibleSwitchInstrument",
	Hidden = false,
	Icon = typeof(InvisibleSwitchIcon),
	MaxConnections = 1,
	Name = "InvisibleSwitchInstrument",
	NeedsOwnLayout = false,
	RequiredArrayInstrument = null,
	SupportsBitVariables = true,
	SupportsIncrements = false,
	UniqName = "Invisible Switch")]
	[RequiredUDOs("7BD7928E-A040-4DDC-8F61-35503A8EF8D5")]
	[SupportedDataType(DSTEnumSupportedDataType.Long,
	DSTEnumSupportedDataType.Float)]
	[InstrumentSupportsConverted(SupportsConverted = true, SupportsConvertedForVerbalConversion = false)]
	[SupportedDisplayFormats(SupportsDisplayFormats = false, SupportsBin = false, SupportsDec = true, SupportsHex = false)]
	[VariableCharacteristic(VaVariableCharacteristicsConstants.Parameter, VaVariableCharacteristicsConstants.Measurement)]
	[SupportedSearchCriteria(
	typeof(SearchCriterionFullText),
	typeof(SearchCriterionInstrumentName),
	typeof(SearchCriterionVariableName),
	typeof(SearchCriterionUnconnected),
	typeof(SearchCriterionInvalidConnection))]
	public class InvisibleSwitchInstrument : SingleConnectionInstrumentAdditionalWrite, ISerializable, IInvisibleSwitchInstrumentInternal, IViInvisibleSwitchInstrumentEvents, IViInvisibleSwitchInstrument
	{
		// Command IDs that HandleCommandMessage treats as the Enter press and the Enter release.
		// The press is bound to the ID named for the unpressed state and the release to the one
		// named for the pressed state. This matches KeyboardContext, which offers
		// "InvisibleSwitch_Unpressed" while IsKeyboardInUse is false and "InvisibleSwitch_Pressed"
		// after the press command has set it.
		private const uint VIS_ID_KEYDOWN = InvisibleSwitchCommandIDs.ID_INVISIBLESWITCH_UNPRESSED_ENTER;
		private const uint VIS_ID_KEYUP = InvisibleSwitchCommandIDs.ID_INVISIBLESWITCH_PRESSED_ENTER;

		// On and off source values read by InitializeInstrumentFromReader. They are held here
		// until the VariableManager setter can push them through the quantizing public setters,
		// because those setters cannot run before a manager is assigned.
		private double m_OnValueSourceFromControlDesk;
		private double m_OffValueSourceFromControlDesk;
		// Set only by InitializeInstrumentFromReader. While true, every assignment of
		// VariableManager re-applies the two held reader values, and InitInvisibleSwitch skips its
		// 1/0 defaults so it does not overwrite them.
		private bool m_ControldeskLayoutLoaded;

		// Starts as CONSTANT, so a new instrument only ever writes its on value and
		// IsOffValueEnabled reports false until the mode is changed.
		private InvisibleSwitchModeConstants m_SwitchMode = InvisibleSwitchModeConstants.CONSTANT;
		/// <summary>
		/// Sets or returns the operating mode of the invisible switch.
		/// </summary>
		[HelpID(503390208)]
		[LocalizableDisplayName("INVISIBLESWITCH_DISPLAYNAME_SWITCHMODE", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[LocalizableDescription("INVISIBLESWITCH_DESCRIPTION_SWITCHMODE", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[LocalizableCategory("INSTRUMENT_DISPLAYNAME_InvisibleSwitchInstrument", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[SortOrder(1000)]
		public InvisibleSwitchModeConstants SwitchMode
		{
			get
			{
				return m_SwitchMode;
			}
			set
			{
				// Assigning the current mode again does nothing: no notifications are raised and
				// the instrument is not marked modified.
				if (m_SwitchMode != value)
				{
					m_SwitchMode = value;
					// Refreshes the off-value properties because IsOffValueEnabled, which the
					// OffValue property is bound to, depends on the mode. Without this the grid
					// would keep showing the off pair as editable, or as locked, after a mode
					// switch.
					FirePropertyChanged("OffValueConverted");
					FirePropertyChanged("OffValueSource");
					SetModified();
				}
			}
		}

		// On value at source level; this is the number that WriteValue actually puts on the
		// variable. It is kept paired with m_OnValueConverted whenever both levels are numeric.
		private double m_OnValueSource;
		/// <summary>
		/// Gets/Sets the value on source level to be written to variable if instrument switch is on.
		/// </summary>
		[Browsable(false)]
		public double OnValueSource
		{
			get { return m_OnValueSource; }
			set
			{
				// NaN and infinite input is dropped silently. The field, the converted twin, the
				// notifications and the modified state are all left untouched.
				if (!Double.IsNaN(value) && !Double.IsInfinity(value))
				{
					// The value is snapped to the variable's source representation via a
					// one-element array, and element 0 is read back. VariableManager must already
					// be assigned at this point.
					m_OnValueSource = VariableManager.QuantizeSource(new double[] { value })[0];
					// The converted twin is recomputed only when both levels are numeric.
					// Otherwise m_OnValueConverted keeps whatever it held before.
					if (VariableManager.IsSourceAndConvertedDataTypeNumeric)
					{
						// Writes the field rather than the OnValueConverted property. Going
						// through the property would convert back to source and re-quantize, which
						// bounces the value between the two setters.
						m_OnValueConverted = ConvertValue(ValueConversionMode.FromSourceValueToConvertedValue, m_OnValueSource);
						// "OnValue" is the grid-visible pair property, so this refreshes both
						// cells of the on pair.
						FirePropertyChanged("OnValue");
					}
					// Marks the instrument modified even when no conversion ran.
					SetModified();
				}
			}
		}

		// Off value at source level. It is written by SWITCH_RELEASE on release and by
		// SWITCH_CLICK when toggling away from the on value. In CONSTANT mode it is never written.
		private double m_OffValueSource;
		/// <summary>
		/// Gets/Sets the value on source level to be written to variable if instrument switch is off.
		/// </summary>
		[Browsable(false)]
		public double OffValueSource
		{
			get { return m_OffValueSource; }
			set
			{
				// Same NaN and infinity guard as OnValueSource: invalid input leaves every field
				// unchanged.
				if (!Double.IsNaN(value) && !Double.IsInfinity(value))
				{
					// Quantized at source level before storage, so the later exact comparison in
					// SWITCH_CLICK compares against a value the variable can actually hold.
					m_OffValueSource = VariableManager.QuantizeSource(new double[] { value })[0];
					if (VariableManager.IsSourceAndConvertedDataTypeNumeric)
					{
						// Converts forward into the field directly, for the same reason as the
						// on-value setter. For example, with a conversion of converted = 10 ×
						// source, storing 0.5 sets m_OffValueConverted to 5.
						m_OffValueConverted = ConvertValue(ValueConversionMode.FromSourceValueToConvertedValue, m_OffValueSource);
						FirePropertyChanged("OffValue");
					}
					// Marked modified regardless of whether the levels are numeric.
					SetModified();
				}
			}
		}

		// On value at converted level. When the variable changes, VariableManager_VariableChanged
		// treats this level as the reference and recomputes the source level from it.
		private double m_OnValueConverted;
		/// <summary>
		/// Gets/Sets the value on converted level to be written to variable if instrument switch is on.
		/// </summary>
		[Browsable(false)]
		public double OnValueConverted
		{
			get { return m_OnValueConverted; }
			set
			{
				// NaN and infinity are ignored here as well.
				if (!Double.IsNaN(value) && !Double.IsInfinity(value))
				{
					// Quantized at converted level, the counterpart of QuantizeSource in the
					// source setters.
					m_OnValueConverted = VariableManager.QuantizeConverted(new double[] { value })[0];
					if (VariableManager.IsSourceAndConvertedDataTypeNumeric)
					{
						// Back-converts into the source field. For example, with converted = 10 ×
						// source, setting 3 stores 3 here and 0.3 in m_OnValueSource, the value
						// that is later written to the variable.
						m_OnValueSource = ConvertValue(ValueConversionMode.FromConvertedValueToSourceValue, m_OnValueConverted);
						FirePropertyChanged("OnValue");
					}
					SetModified();
				}
			}
		}

		// Off value at converted level, the reference level for recomputing m_OffValueSource when
		// the variable changes.
		private double m_OffValueConverted;
		/// <summary>
		/// Gets/Sets the value on converted level to be written to variable if instrument switch is off.
		/// </summary>
		[Browsable(false)]
		public double OffValueConverted
		{
			get { return m_OffValueConverted; }
			set
			{
				// NaN and infinite input is dropped without any side effect.
				if (!Double.IsNaN(value) && !Double.IsInfinity(value))
				{
					// Quantized at converted level before being stored.
					m_OffValueConverted = VariableManager.QuantizeConverted(new double[] { value })[0];
					if (VariableManager.IsSourceAndConvertedDataTypeNumeric)
					{
						// Keeps the source twin in step by writing its field directly, so the
						// source setter, and with it a second quantization, is not re-entered.
						m_OffValueSource = ConvertValue(ValueConversionMode.FromConvertedValueToSourceValue, m_OffValueConverted);
						FirePropertyChanged("OffValue");
					}
					SetModified();
				}
			}
		}

		// Grid-facing holder for the on pair. It is created by CreateValuePairConfigProviders, and
		// its change events are routed back into the OnValueSource and OnValueConverted setters.
		private ValuePairConfigProvider m_OnValue;
		/// <summary>
		/// Gets/Sets the value to be written to variable if instrument switch is on.
		/// </summary>
		[SortOrder(700)]
		[LocalizableCategory("INSTRUMENT_DISPLAYNAME_InvisibleSwitchInstrument", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[LocalizableDisplayName("INVISIBLESWITCH_DISPLAYNAME_ONVALUE", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[OwnerDrawCell(typeof(NumericButtonCell))]
		[LocalizableDescription("INVISIBLESWITCH_DESCRIPTION_ONVALUE", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[EditControlCell(typeof(NumericCellButtonControl))]
		[HelpID(503390216)]
		public ValuePairConfigProvider OnValue
		{
			get
			{
				// Refreshes the holder from the fields on every read, so the grid always sees the
				// current pair even when the fields were changed directly, for example by
				// VariableManager_VariableChanged.
				m_OnValue.SourceValue = OnValueSource;
				m_OnValue.ConvertedValue = OnValueConverted;
				return m_OnValue;
			}
			// Assignments are discarded. Grid edits reach the instrument only through the
			// provider's SourceValueChanged and ConvertedValueChanged events.
			set
			{
				// do nothing - be shure that expandable properties are supported
			}
		}

		// Grid-facing holder for the off pair. Its property is bound to IsOffValueEnabled, which
		// is false in CONSTANT mode.
		private ValuePairConfigProvider m_OffValue;
		/// <summary>
		/// Gets/Sets the value to be written to variable if instrument switch is off.
		/// </summary>
		[LocalizableDisplayName("INVISIBLESWITCH_DISPLAYNAME_OFFVALUE", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[HelpID(503390215)]
		[OwnerDrawCell(typeof(NumericButtonCell))]
		[LocalizableDescription("INVISIBLESWITCH_DESCRIPTION_OFFVALUE", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[LocalizableCategory("INSTRUMENT_DISPLAYNAME_InvisibleSwitchInstrument", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[SortOrder(600)]
		[DependencyInvokeBinding("IsOffValueEnabled", true)]
		[EditControlCell(typeof(NumericCellButtonControl))]
		public ValuePairConfigProvider OffValue
		{
			get
			{
				// Re-synchronised from the fields on each read, like the on pair.
				m_OffValue.SourceValue = OffValueSource;
				m_OffValue.ConvertedValue = OffValueConverted;
				return m_OffValue;
			}
			// Ignored by design; edits come back through the provider events registered in
			// RegisterValuePairConfigProviderEvents.
			set
			{
				// do nothing - be shure that expandable properties are supported
			}
		}

		// When true, QueryHitPointEx reports ContainerControlRect instead of CaptionIDToolTip.
		// Draw also fills the inner area with the selected background colour while the variable is
		// enabled and the instrument active.
		private bool m_EditMode = false;
		/// <summary>
		/// Gets/Sets the automation editmode flag for this instrument.
		/// </summary>
		[LocalizableDisplayName("INVISIBLESWITCH_DISPLAYNAME_EDITMODE", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[HelpID(503390213)]
		[LocalizableDescription("INVISIBLESWITCH_DESCRIPTION_EDITMODE", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[LocalizableCategory("INSTRUMENT_DISPLAYNAME_InvisibleSwitchInstrument", "torneTec.Visualization.Instruments.Properties.Resources", "InvisibleSwitchInstrument")]
		[SortOrder(500)]
		public bool EditMode
		{
			get
			{
				return m_EditMode;
			}
			set
			{
				// Repainting is needed only on a real change, because Draw's output depends on
				// this flag.
				if (m_EditMode != value)
				{
					m_EditMode = value;
					this.Invalidate();
				}

				// Runs on every assignment, including when the value was already set.
				SetModified();
			}
		}

		#region VariableManager
		// The single variable this instrument writes to. It is taken from the connection in
		// InitInvisibleSwitch and also stored by GetObjectData. Almost every member dereferences
		// it.
		private VariableManager m_VariableManager;
		[Browsable(false)]
		public VariableManager VariableManager
		{
			get
			{
				return m_VariableManager;
			}
			set
			{
				// Stores the manager first so that the setters called below can quantize and
				// convert through it.
				m_VariableManager = value;
				// Reader values are applied through the public setters, so they are quantized and,
				// if both levels are numeric, their converted twins are derived. This happens on
				// every assignment while the reader flag is set.
				if (m_ControldeskLayoutLoaded)
				{
					OnValueSource = m_OnValueSourceFromControlDesk;
					OffValueSource = m_OffValueSourceFromControlDesk;
				}
			}
		}
		#endregion


		// True only for instruments built with the public constructor. InitInvisibleSwitch assigns
		// the 1/0 defaults only when it is set, so deserialized instruments keep their stored
		// values.
		private bool m_SetInitialValues = false;

		/// <summary>
		/// Specifies if the value pair for the off state can be configured.
		/// </summary>
		[Browsable(false)]
		public bool IsOffValueEnabled
		{
			// Only CONSTANT disables the off pair, because CONSTANT never writes the off value.
			get
			{
				if (m_SwitchMode == InvisibleSwitchModeConstants.CONSTANT)
					return false;

				return true;
			}
		}

		// Set by a left-button press inside the instrument. OnMouseUp acts only while it is set.
		// QueryHitPointEx clears it when the pointer is outside, except in SWITCH_RELEASE, and
		// ResetInstrument and every mouse-up clear it too.
		private bool m_MouseDownFlag;
		// True from the Enter press command to the Enter release command. It selects which
		// keyboard context is offered and whether a WM_KEYUP is passed to KeyboardManager.
		private bool m_IsKeyboardInUse = false;

		[Browsable(false)]
		private bool IsKeyboardInUse
		{
			get
			{
                // Reading it has no side effects; HandleCommandMessage is the only place that
                // changes it.
                return m_IsKeyboardInUse;
			}
			set
			{
				m_IsKeyboardInUse = value;
			}
		}

		// Set when an unmodified Enter WM_KEYDOWN is seen and cleared when the release is
		// processed or the instrument is reset. While set, repeated WM_KEYDOWN messages from a
		// held key are not handled again, and no message reaches base.PreFilterMessage.
		private bool m_IsKeyDownFlag;

		// Each automation member first asks this object whether it must re-dispatch the call, then
		// calls itself again through it.
		private STAInvoker m_STAInvoker = new STAInvoker();

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InvisibleSwitchInstrument"/> class.
		/// </summary>
		public InvisibleSwitchInstrument()
		{
			// Marks the instance as new, so InitInvisibleSwitch seeds on = 1 and off = 0.
			m_SetInitialValues = true;
			// The providers are not serialized, so both constructors must create them and hook up
			// their events.
			CreateValuePairConfigProviders();
		}


        // Restores exactly the keys written by GetObjectData. The fields are assigned directly, so
        // no quantization, conversion, notification or modified marking happens while loading. The
        // reader flag stays false.
        protected InvisibleSwitchInstrument(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			m_SwitchMode = (InvisibleSwitchModeConstants)info.GetValue("SwitchMode", typeof(InvisibleSwitchModeConstants));
			// The stored manager is replaced later when InitInvisibleSwitch assigns the one from
			// the connection.
			m_VariableManager = (VariableManager)info.GetValue("VariableManager", typeof(VariableManager));
			m_OnValueSource = info.GetDouble("OnValueSource");
			m_OnValueConverted = info.GetDouble("OnValueConverted");
			m_OffValueSource = info.GetDouble("OffValueSource");
			m_OffValueConverted = info.GetDouble("OffValueConverted");
			m_EditMode = info.GetBoolean("EditMode");
			// A deserialized instance must keep its stored values, so the default seeding is
			// switched off.
			m_SetInitialValues = false;
			CreateValuePairConfigProviders();
		}

		#endregion Constructors

		#region methods

		// Runs from OnEndCreating, once the instrument sits in a layout. The order matters. First
		// the manager is fetched, which also re-applies any reader values through the
		// VariableManager setter. Then the change handler is attached. Finally a brand-new
		// instrument without reader data gets its defaults.
		private void InitInvisibleSwitch()
		{
			// Takes the first manager of the connection; the instrument allows one connection, and
			// an empty list would throw here.
			VariableManager = (VariableManager)ConnectionObjectInternal.GetAllVariableManagersInternal()[0];

			// From now on, variable changes recompute the source values from the converted ones.
			VariableManager.VariableChanged += new EventHandler(VariableManager_VariableChanged);

			if (m_SetInitialValues)
			{
				if (!m_ControldeskLayoutLoaded)
				{
					// The source fields are seeded directly first, so they hold 1 and 0 even when
					// the levels are not numeric. The converted setters below do not touch the
					// source fields in that case.
					m_OnValueSource = 1;
					m_OffValueSource = 0;
					// With numeric levels these setters overwrite the seeded sources with
					// converted-to-source results. For example, with converted = 10 × source, the
					// sources become 0.1 and 0.
					OnValueConverted = 1;
					OffValueConverted = 0;
				}
			}
		}

        // Called from OnStartDeleting. It detaches the manager handler and the provider events.
        // Removing a freshly created delegate works because delegate equality compares target and
        // method.
        private void Dispose()
        {
            VariableManager.VariableChanged -= new EventHandler(VariableManager_VariableChanged);
            UnregisterValuePairConfigProviderEvents();
        }

        // Every write goes to the source level, so the converted values only matter through their
        // synchronisation with the source fields.
        private void WriteValue(double value)
        {
            VariableManager.SourceValue = value;
        }

        // The manager's conversion routines take an array, and element 0 is read back afterwards,
        // so the conversion is applied in place on the one-element array.
        private double ConvertValue (ValueConversionMode ConversionMode, double InputValue)
        {
            double[] values = new double[] { InputValue };

            if (ConversionMode == ValueConversionMode.FromConvertedValueToSourceValue)
                m_VariableManager.CalculateSourceValues(values);
            else
                m_VariableManager.CalculateConvertedValues(values);

            return values[0];
        }

		// When the connected variable changes, the converted values are treated as authoritative
		// and the source values are recomputed from them. The fields are written directly, so
		// there is no quantization, no SetModified and no re-entry into the setters.
		private void VariableManager_VariableChanged(object sender, EventArgs e)
		{
			// With non-numeric levels the stored pairs are left exactly as they were.
			if (VariableManager.IsSourceAndConvertedDataTypeNumeric)
			{
				m_OnValueSource = ConvertValue(ValueConversionMode.FromConvertedValueToSourceValue, m_OnValueConverted);
				m_OffValueSource = ConvertValue(ValueConversionMode.FromConvertedValueToSourceValue, m_OffValueConverted);
				FirePropertyChanged("OnValue");
				FirePropertyChanged("OffValue");
			}
		}

		// Fresh provider instances are made for each construction path, and their events are wired
		// to this instance.
		private void CreateValuePairConfigProviders()
		{
			m_OnValue = new ValuePairConfigProvider();
			m_OffValue = new ValuePairConfigProvider();

			RegisterValuePairConfigProviderEvents();
		}

		// Each provider event is mapped onto the matching public setter, so grid edits get the
		// same NaN check, quantization and level synchronisation as direct assignments.
		private void RegisterValuePairConfigProviderEvents()
		{
			m_OnValue.ConversionModeChanged += new ValuePairConfigProvider.ConversionModeChangedEventHandler(OnValue_ConversionModeChanged);
			m_OnValue.SourceValueChanged += new ValuePairConfigProvider.ValueChangedEventHandler(OnValue_SourceValueChanged);
			m_OnValue.ConvertedValueChanged += new ValuePairConfigProvider.ValueChangedEventHandler(OnValue_ConvertedValueChanged);
			m_OffValue.ConversionModeChanged += new ValuePairConfigProvider.ConversionModeChangedEventHandler(OffValue_ConversionModeChanged);
			m_OffValue.SourceValueChanged += new ValuePairConfigProvider.ValueChangedEventHandler(OffValue_SourceValueChanged);
			m_OffValue.ConvertedValueChanged += new ValuePairConfigProvider.ValueChangedEventHandler(OffValue_ConvertedValueChanged);
		}

		// Mirror of the registration; it must name the same six handlers to detach them all.
		private void UnregisterValuePairConfigProviderEvents()
		{
			m_OnValue.ConversionModeChanged -= new ValuePairConfigProvider.ConversionModeChangedEventHandler(OnValue_ConversionModeChanged);
			m_OnValue.SourceValueChanged -= new ValuePairConfigProvider.ValueChangedEventHandler(OnValue_SourceValueChanged);
			m_OnValue.ConvertedValueChanged -= new ValuePairConfigProvider.ValueChangedEventHandler(OnValue_ConvertedValueChanged);
			m_OffValue.ConversionModeChanged -= new ValuePairConfigProvider.ConversionModeChangedEventHandler(OffValue_ConversionModeChanged);
			m_OffValue.SourceValueChanged -= new ValuePairConfigProvider.ValueChangedEventHandler(OffValue_SourceValueChanged);
			m_OffValue.ConvertedValueChanged -= new ValuePairConfigProvider.ValueChangedEventHandler(OffValue_ConvertedValueChanged);
		}

		// A change of display level on a provider only needs the grid cell redrawn; no stored
		// value changes.
		private void OnValue_ConversionModeChanged(ValueConversionMode newValueConversionMode)
		{
			FirePropertyChanged("OnValue");
		}

		private void OffValue_ConversionModeChanged(ValueConversionMode newValueConversionMode)
		{
			FirePropertyChanged("OffValue");
		}

		// The on pair's grid edits are forwarded to the public setters, which then refresh
		// "OnValue" themselves when both levels are numeric.
		private void OnValue_SourceValueChanged(double value)
		{
			OnValueSource = value;
		}

		private void OnValue_ConvertedValueChanged(double value)
		{
			OnValueConverted = value;
		}

		// The off pair's grid edits are forwarded the same way into OffValueSource and
		// OffValueConverted.
		private void OffValue_SourceValueChanged(double value)
		{
			OffValueSource = value;
		}

		private void OffValue_ConvertedValueChanged(double value)
		{
			OffValueConverted = value;
		}

		#endregion methods

		#region overrides

		// After the base class handles the change, the instrument's active state is passed on to
		// both providers.
		protected override void OnActiveStateChanged(object sender, ActiveStateChangedEventArgs e)
		{
			base.OnActiveStateChanged(sender, e);

			m_OnValue.Active = e.IsActive;
			m_OffValue.Active = e.IsActive;
		}

		#region instrument core overrides

        /// <summary>
        /// Called by instrument location manager to create the background object.
        /// </summary>
        /// <returns>Returns a null reference because this instrument does not support a background.</returns>
        protected override IBackground CreateBackground()
        {
            return null;
        }

        /// <summary>
        /// Called by instrument location manager to create the border object.
        /// </summary>
        /// <returns>Returns a null reference because this instrument does not support a border.</returns>
        protected override IBorder CreateBorder()
        {
            return null;
        }

        /// <summary>
        /// Called by instrument location manager to create the caption object.
        /// </summary>
        /// <returns>Returns a null reference because this instrument does not support a caption.</returns>
        protected override ICaptionCollection CreateCaptionCollection()
        {
            return null;
        }

        /// <summary>
        /// Called by instrument location manager to create the operating element collection.
        /// </summary>
        /// <returns>Returns a null reference because this instrument does not support operating elements.</returns>
        protected override IOpEltCollection CreateOpEltCollection()
        {
            return null;
        }

        /// <summary>
        /// Creates the instrument-specific connection object.
        /// </summary>
        /// <returns>
        /// The instrument-specific connection object.
        /// </returns>
        protected override ConnectionObject CreateConnectionObject()
        {
            return new InvisibleSwitchConnectionObject(this);
        }

        #region IInstrumentLocation Members
        /// <summary>
        /// Called by instrument manager after instrument was created and inserted into layout.
        /// </summary>
        protected override void OnEndCreating()
        {
            // The base work completes before InitInvisibleSwitch reads the connection's variable
            // manager.
            base.OnEndCreating();

            InitInvisibleSwitch();
        }

        /// <summary>
        /// Called by instrument manager before instrument is deleted from layout.
        /// </summary>
        protected override void OnStartDeleting()
        {
            // Handlers are detached while the manager and providers are still reachable, before
            // the base deletion runs.
            Dispose();
            base.OnStartDeleting();
        }
        #endregion

        #region IKeyboardEnhanced Members

        // A custom context is returned only while the instrument is active and its variable is
        // enabled and writable; otherwise the base context is used unchanged.
        public override IKeyboardContext KeyboardContext
        {
            get
            {
                IKeyboardContext context = base.KeyboardContext;
                if (this.IsActive && VariableManager.Enabled && !VariableManager.ReadOnly)
                {
                    KeyboardContextImpl customizedContext;
                    // Before the Enter press the unpressed context is chained to the base context.
                    // After the press command it is replaced by a pressed context with no parent,
                    // which is used for the key-up lookup in PreFilterMessage.
                    if (!this.IsKeyboardInUse)
                        customizedContext = new KeyboardContextImpl("InvisibleSwitch_Unpressed", context);
                    else
                        customizedContext = new KeyboardContextImpl("InvisibleSwitch_Pressed");
                    return customizedContext;
                }
                return context;
            }
        }
        #endregion

        // Handles the two Enter commands and hands every other ID to the base class.
        protected override bool HandleCommandMessage(uint message)
        {
            bool handled = false;

            switch (message)
            {
                case VIS_ID_KEYDOWN:
                    {
                        handled = true;
                        // IsKeyboardInUse is set before KeyDown runs, so the next KeyboardContext
                        // query already returns the pressed context.
                        IsKeyboardInUse = true;
                        KeyDown();
                        break;
                    }
                case VIS_ID_KEYUP:
                    {
                        handled = true;
                        // IsKeyboardInUse is cleared before KeyUp, so the unpressed context is
                        // offered again for the next key press.
                        IsKeyboardInUse = false;
                        KeyUp();
                        break;
                    }
                default:
                    break;
            }

            if (handled == false)
                handled = base.HandleCommandMessage(message);

            return handled;
        }

        // For the two Enter command IDs the base answer SupportedByInstrumentAndContainer is
        // narrowed to SupportedByContainer; every other answer passes through unchanged.
        public override CommandIDSupportedType IsCommandIDSupported(uint commandID)
        {
            CommandIDSupportedType supportedType = base.IsCommandIDSupported(commandID);

            if (supportedType == CommandIDSupportedType.SupportedByInstrumentAndContainer)
            {
                switch (commandID)
                {
                    case VIS_ID_KEYDOWN:
                    case VIS_ID_KEYUP:
                        {
                            supportedType = CommandIDSupportedType.SupportedByContainer;
                            break;
                        }
                    default:
                        break;
                }
            }

            return supportedType;
        }

		#region override input behaviour

		// A point inside yields CaptionIDToolTip when the switch can be operated (variable enabled
		// and writable, instrument active, not in edit mode), and ContainerControlRect otherwise.
		// A point outside leaves the base result.
		public override InstrRegionType QueryHitPointEx(Point point)
		{
			InstrRegionType hitResult = base.QueryHitPointEx(point);

			if (hitResult != InstrRegionType.Outside)
			{
				if (VariableManager.Enabled && IsActive && !VariableManager.ReadOnly && EditMode == false)
				{
					hitResult = InstrRegionType.CaptionIDToolTip;
				}
				else
				{
					hitResult = InstrRegionType.ContainerControlRect;
				}
			}
			else if (m_SwitchMode != InvisibleSwitchModeConstants.SWITCH_RELEASE)
			{
				m_MouseDownFlag = false;
			}
			return hitResult;
		}

		// Only the left button arms a press. Only SWITCH_RELEASE writes on the press itself.
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button == MouseButtons.Left)
			{
				m_MouseDownFlag = true;

				if (m_SwitchMode == InvisibleSwitchModeConstants.SWITCH_RELEASE)
				{
					// Capture makes sure the release reaches this instrument even outside its
					// area. That release writes the off value, so the variable is not left holding
					// the on value.
					SetCapture();
					WriteValue(OnValueSource);
				}
			}
        }

		// On left release after an armed press, the mode decides what is written. A right release
		// with the flag set only resets. Every release then disarms and raises MouseClicked,
		// whether or not anything was written.
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (e.Button == MouseButtons.Left && m_MouseDownFlag)
			{
				if (m_SwitchMode == InvisibleSwitchModeConstants.CONSTANT)
				{
					WriteValue(OnValueSource);
				}
				else if (m_SwitchMode == InvisibleSwitchModeConstants.SWITCH_RELEASE)
				{
					ReleaseCapture();
					WriteValue(OffValueSource);
				}
				else if (m_SwitchMode == InvisibleSwitchModeConstants.SWITCH_CLICK)
				{
					// The toggle is skipped entirely for a disabled variable. The CONSTANT and
					// SWITCH_RELEASE branches above write without this check.
					if (VariableManager.Enabled)
					{
						// Exact double comparison with on = 1 and off = 0: a variable at 0 gets 1,
						// at 1 gets 0, and at 5 also gets 0, because only an exact match with the
						// off value selects the on value.
						if (VariableManager.SourceValue == OffValueSource)
						{
							WriteValue(OnValueSource);
						}
						else
						{
							WriteValue(OffValueSource);
						}
					}
				}
			}
			else if (e.Button == MouseButtons.Right && m_MouseDownFlag)
			{
				// Reached when the left button armed the press and the right button is released,
				// because a right press never sets the flag.
				ResetInstrument();
			}
			m_MouseDownFlag = false;
            // Fired after the flag is cleared and for every button, so subscribers also see clicks
            // that wrote nothing.
            OnMouseClicked();
		}

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Base handling runs first; the automation event is then raised unconditionally.
            base.OnMouseDoubleClick(e);
            OnMouseDoubleClicked();
        }

        protected override void PreFilterMessage(Message msg, ref bool terminate)
        {
            // For key messages WParam carries the virtual-key code. The modifier mask uses 0x04
            // for Shift, 0x08 for Ctrl and 0x10 for Alt, so Ctrl+Shift gives 0x0C.
            terminate = false;
            int keyCode = (int)msg.WParam;
            int kMod = (Control.ModifierKeys & Keys.Shift) != 0 ? 0x04 : 0;
            kMod |= (Control.ModifierKeys & Keys.Control) != 0 ? 0x08 : 0;
            kMod |= (Control.ModifierKeys & Keys.Alt) != 0 ? 0x10 : 0;
            const int KS_Return = (int)Keys.Return;
            const int WM_KEYDOWN = 0x0100;
            const int WM_KEYUP = 0x0101;

            // key down handling
            if (msg.Msg == WM_KEYDOWN && !m_IsKeyDownFlag)
            {
                // The message is marked terminated when KeyboardManager.HandleKey returns 0.
                terminate = (KeyboardManager.HandleKey(keyCode, kMod, this.KeyboardContext) == 0);
                if ((kMod == 0) && (keyCode == KS_Return))
                {
                    m_IsKeyDownFlag = true;
                }
            }

            // key up handling
            if (msg.Msg == WM_KEYUP && m_IsKeyDownFlag)
            {
                if (IsKeyboardInUse)
                {
                    terminate = (KeyboardManager.HandleKey(keyCode, 0, KeyboardContext) == 0);
                    if (keyCode == KS_Return)
                        m_IsKeyDownFlag = false;
                }
                else
                {
                    m_IsKeyDownFlag = false;
                }
            }

            // While an Enter is latched every message is withheld from the base filter, and a
            // terminated message is never passed on either.
            if (!terminate && !m_IsKeyDownFlag)
                base.PreFilterMessage(msg, ref terminate);
        }

        /// <summary>
        /// Handles the keydown messages.
        /// </summary>
        private void KeyDown()
        {
            // Only SWITCH_RELEASE acts on the press; the other modes wait for the release.
            if (m_SwitchMode == InvisibleSwitchModeConstants.SWITCH_RELEASE)
            {
                WriteValue(OnValueSource);
            }
        }

        /// <summary>
        /// Handles the keyup messages.
        /// </summary>
        private void KeyUp()
        {
            // Same mode logic as a left mouse release, but not gated by m_MouseDownFlag. The Enter
            // release command alone is enough.
            if (m_SwitchMode == InvisibleSwitchModeConstants.CONSTANT)
            {
                WriteValue(OnValueSource);
            }
            else if (m_SwitchMode == InvisibleSwitchModeConstants.SWITCH_RELEASE)
            {
                WriteValue(OffValueSource);
            }
            else if (m_SwitchMode == InvisibleSwitchModeConstants.SWITCH_CLICK)
            {
                if (VariableManager.Enabled)
                {
                    // Exact comparison: with on = 1 and off = 0, a variable at 0 becomes 1 and any
                    // other value becomes 0.
                    if (VariableManager.SourceValue == OffValueSource)
                    {
                        WriteValue(OnValueSource);
                    }
                    else
                    {
                        WriteValue(OffValueSource);
                    }
                }
            }
        }

		// Losing focus may mean the matching key-up or mouse-up never arrives. Clearing the flags
		// prevents a latched Enter from withholding all later messages from the base filter.
		protected override void OnContainerWindowLostFocus(IntPtr hWndGetFocus)
		{
			base.OnContainerWindowLostFocus(hWndGetFocus);
			// Only the two flags are cleared. IsKeyboardInUse, any mouse capture and the last
			// written value are left as they are.
			ResetInstrument();
		}

		private void ResetInstrument()
		{
			// The conditional checks give the same result as clearing both flags unconditionally.
			if (m_MouseDownFlag) m_MouseDownFlag = false;
			if (m_IsKeyDownFlag) m_IsKeyDownFlag = false;
		}

		#endregion override input behaviour

		#region override painting behaviour

		/// <summary>
		/// Calculates the selection region for this instrument.
		/// </summary>
		/// <returns>Returns the region of the selection handles.</returns>
		public override Region GetSelectionRegion()
		{
			// Builds eight one-pixel strokes, 15 pixels long, forming corner brackets 3 pixels
			// outside the last pixel of Position. For Position (10, 20, 80, 80), with Right 90 and
			// Bottom 100, the top-left horizontal stroke starts at (7, 17) and the top-right one
			// at x = 78, ending just before x = 93.
			const int selDist = 3;
			const int selLen = 15;
			const int selWidth = 1;

			Rectangle topLeftHorizontal = new Rectangle(
				Position.X - selDist,
				this.Position.Y - selDist,
				selLen,
				selWidth);
			Rectangle topLeftVertical = new Rectangle(
				Position.X - selDist,
				this.Position.Y - selDist,
				selWidth,
				selLen);
			Rectangle topRightHorizontal = new Rectangle(
				Position.Right + selDist - selLen,
				this.Position.Y - selDist,
				selLen,
				selWidth);
			Rectangle topRightVertical = new Rectangle(
				Position.Right + selDist - selWidth,
				this.Position.Y - selDist,
				selWidth,
				selLen);
			// Bottom minus 1 is the last row of the instrument, so the bottom strokes sit 3 pixels
			// below it. In the example the bottom horizontal strokes lie on y = 102 and the
			// vertical ones span y = 87 to 101.
			Rectangle bottomLeftHorizontal = new Rectangle(
				Position.X - selDist,
				this.Position.Bottom + selDist - 1,
				selLen,
				selWidth);
			Rectangle bottomLeftVertical = new Rectangle(
				Position.X - selDist,
				this.Position.Bottom + selDist - 1 - selLen,
				selWidth,
				selLen);
			Rectangle bottomRightHorizontal = new Rectangle(
				Position.Right + selDist - selLen,
				this.Position.Bottom + selDist - 1,
				selLen,
				selWidth);
			Rectangle bottomRightVertical = new Rectangle(
				Position.Right + selDist - selWidth,
				this.Position.Bottom + selDist - 1 - selLen,
				selWidth,
				selLen);

			// The union yields a single Region made only of the bracket strokes, so the inside of
			// the instrument is not part of the selection area.
			Region region = new Region(topLeftHorizontal);
			region.Union(topLeftVertical);
			region.Union(topRightHorizontal);
			region.Union(topRightVertical);
			region.Union(bottomLeftHorizontal);
			region.Union(bottomLeftVertical);
			region.Union(bottomRightHorizontal);
			region.Union(bottomRightVertical);

			return region;
		}

		// While the variable is enabled and the instrument active, nothing is painted except in
		// edit mode. When disabled or inactive, the background is filled and a disabled cross
		// drawn. Without a manager only the base drawing happens.
		protected override void Draw(PaintEventArgs e)
		{
			base.Draw(e);

			if (VariableManager != null)
			{
				if (VariableManager.Enabled && IsActive)
				{
					if (m_EditMode)
					{
						using (SolidBrush brush = new SolidBrush(ColorProvider.BackgroundSelected))
						{
							e.Graphics.FillRectangle(brush, InnerExtent);
						}
					}
				}
				else
				{
					using (SolidBrush brush = new SolidBrush(ColorProvider.Background))
					{
						e.Graphics.FillRectangle(brush, InnerExtent);
					}
					DisabledRenderer.DrawDisabledCross(e.Graphics, InnerExtent, this.ColorProvider.ForegroundDisabledLeftUpUnSelected, this.ColorProvider.ForegroundDisabledRightDown);
				}
			}
		}

		protected override Rectangle SetExtent(Rectangle extentRect)
		{
			// The old extent comes back from the base and is returned unchanged; only the new
			// rectangle is invalidated here.
			Rectangle oldExtent = base.SetExtent(extentRect);

			this.Invalidate(extentRect);
			return oldExtent;
		}

		/// <summary>
		/// To update the instrument when window layout changed (color scheme).
		/// </summary>
		protected override void PerformInvalidation()
		{
			// Only the inner area is repainted, since it is the only part this instrument draws.
			this.Invalidate(InnerExtent);
		}

		#endregion override painting behaviour

		// The type GUID is ignored; every stream is read with InvisibleSwitchReader.
		protected override BaseControlReader GetReader(Guid instrumentType, IStream streamToRead)
		{
			return new InvisibleSwitchReader(streamToRead);
		}

		// The reader's values are parked in side fields because VariableManager may not be
		// assigned yet. The flag makes the VariableManager setter apply them and stops
		// InitInvisibleSwitch from seeding 1/0.
		public override void InitializeInstrumentFromReader(BaseControlReader instrumentReader)
		{
			base.InitializeInstrumentFromReader(instrumentReader);
            // This expects the InvisibleSwitchReader created by GetReader.
            InvisibleSwitchReader reader = instrumentReader as InvisibleSwitchReader;
			m_OnValueSourceFromControlDesk = reader.OnValue;
			m_OffValueSourceFromControlDesk = reader.OffValue;
			m_ControldeskLayoutLoaded = true;
			// Goes through the SwitchMode property, so off-value notifications fire and the
			// instrument is marked modified when the mode differs.
			SwitchMode = reader.SwitchMode;
		}

		#region ISerializable Members

		// The keys written here must match those read by the deserialization constructor. The
		// providers, the reader's side fields and the reader flag are not written, so a reloaded
		// instrument relies on the four stored values alone.
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// A version number is stored alongside the data; the deserialization constructor does
			// not read it.
			info.AddValue("InvisibleSwitchVersion", 1);
			info.AddValue("SwitchMode", m_SwitchMode);
			info.AddValue("VariableManager", m_VariableManager);
			info.AddValue("OnValueSource", m_OnValueSource);
			info.AddValue("OnValueConverted", m_OnValueConverted);
			info.AddValue("OffValueSource", m_OffValueSource);
			info.AddValue("OffValueConverted", m_OffValueConverted);
			info.AddValue("EditMode", m_EditMode);
		}

		#endregion
		#endregion
		#endregion overrides

		#region IInvisibleSwitchInstrumentInternal
		// Internal access used by the automation layer.
		InvisibleSwitchModeConstants IInvisibleSwitchInstrumentInternal.Mode
		{
			get
			{
				return this.m_SwitchMode;
			}
			set
			{
				// Values that are not defined members of the enum are ignored silently. Unlike the
				// public SwitchMode setter, only "SwitchMode" is announced, and the instrument is
				// not marked modified.
				if (m_SwitchMode != value)
				{
					if (Enum.IsDefined(typeof(InvisibleSwitchModeConstants), value))
					{
						m_SwitchMode = value;
						FirePropertyChanged("SwitchMode");
					}
				}
			}
		}

		// The raw field is compared with the incoming value before quantization. If they are equal
		// nothing happens; otherwise the public setter runs and "OffValue" is announced once more.
		double IInvisibleSwitchInstrumentInternal.OffValueConverted
		{
			get { return m_OffValueConverted; }
			set
			{
				if (m_OffValueConverted != value)
				{
					OffValueConverted = value;
					FirePropertyChanged("OffValue");
				}
			}
		}

		// Same pattern for the off source level: the public setter applies its NaN check and
		// quantization.
		double IInvisibleSwitchInstrumentInternal.OffValueSource
		{
			get { return m_OffValueSource; }
			set
			{
				if (OffValueSource != value)
				{
					OffValueSource = value;
					FirePropertyChanged("OffValue");
				}
			}
		}

		// The converted on value goes through the public setter, which also back-converts to
		// source when both levels are numeric.
		double IInvisibleSwitchInstrumentInternal.OnValueConverted
		{
			get { return m_OnValueConverted; }
			set
			{
				if (OnValueConverted != value)
				{
					OnValueConverted = value;
					FirePropertyChanged("OnValue");
				}
			}
		}

		// The source on value goes through the public setter. "OnValue" is announced even when the
		// setter ignored a NaN.
		double IInvisibleSwitchInstrumentInternal.OnValueSource
		{
			get { return m_OnValueSource; }
			set
			{
				if (OnValueSource != value)
				{
					OnValueSource = value;
					FirePropertyChanged("OnValue");
				}
			}
		}

		// Plain pass-through to EditMode, including its SetModified call on every assignment.
		bool IInvisibleSwitchInstrumentInternal.EditMode
		{
			get
			{
				return this.EditMode;
			}
			set
			{
				this.EditMode = value;
			}
		}
		#endregion

        #region Automation events

        #region MouseClicked event implementation
        // Holds the subscriber list. Add and remove use a compare-and-swap loop. The current list
        // is read, a combined or reduced list is built, and it is stored only if nobody changed
        // the field meanwhile; otherwise the loop retries with the fresh list.
        private IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler m_MouseClickedDelegate;

        /// <summary>
        /// Informs a client that the instrument was clicked with the mouse.
        /// </summary>
        public event IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler MouseClicked
        {
            add
            {
                IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler oldHandler;
                IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler newHandler;

                do
                {
                    oldHandler = m_MouseClickedDelegate;
                    // Delegate.Combine accepts a null current list, so the first subscription
                    // simply stores the new handler.
                    newHandler = (IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler)Delegate.Combine(oldHandler, value);
                } while (Interlocked.CompareExchange<IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler>(ref m_MouseClickedDelegate, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler oldHandler;
                IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler newHandler;

                do
                {
                    oldHandler = m_MouseClickedDelegate;
                    // Delegate.Remove returns null when the last handler is removed, which makes
                    // OnMouseClicked skip raising the event.
                    newHandler = (IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler)Delegate.Remove(oldHandler, value);
                } while (Interlocked.CompareExchange<IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler>(ref m_MouseClickedDelegate, newHandler, oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Informs a client that the instrument was clicked with the mouse.
        /// </summary>
        protected internal virtual void OnMouseClicked()
        {
            // Raised from OnMouseUp. Each subscriber is called separately, so one throwing handler
            // cannot stop later ones from running.
            if (m_MouseClickedDelegate != null)
            {
                IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler managedDelegate;

                foreach (Delegate clientDelegate in m_MouseClickedDelegate.GetInvocationList())
                {
                    managedDelegate = (IInvisibleSwitchInstrumentEvents_MouseClicked_EventHandler)clientDelegate;
                    // We don't want to let clients to cause exceptions on the server where events are fired.
                    // Otherwise they could cause crashes by badly written event handler on their side.
                    try
                    {
                        managedDelegate(this);
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion

        #region MouseDoubleClicked event implementation
        // Subscriber list for the double-click event, maintained with the same lock-free add and
        // remove loop as MouseClicked.
        private IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler m_MouseDoubleClickedDelegate;

        /// <summary>
        /// Informs a client that the instrument was double-clicked with the mouse.
        /// </summary>
        public event IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler MouseDoubleClicked
        {
            add
            {
                IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler oldHandler;
                IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler newHandler;

                do
                {
                    oldHandler = m_MouseDoubleClickedDelegate;
                    newHandler = (IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler)Delegate.Combine(oldHandler, value);
                } while (Interlocked.CompareExchange<IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler>(ref m_MouseDoubleClickedDelegate, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler oldHandler;
                IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler newHandler;

                do
                {
                    oldHandler = m_MouseDoubleClickedDelegate;
                    newHandler = (IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler)Delegate.Remove(oldHandler, value);
                } while (Interlocked.CompareExchange<IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler>(ref m_MouseDoubleClickedDelegate, newHandler, oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Informs a client that the instrument was double-clicked with the mouse.
        /// </summary>
        protected internal virtual void OnMouseDoubleClicked()
        {
            // Raised from OnMouseDoubleClick. It invokes each subscriber in turn and discards any
            // exception a handler throws.
            if (m_MouseDoubleClickedDelegate != null)
            {
                IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler managedDelegate;

                foreach (Delegate clientDelegate in m_MouseDoubleClickedDelegate.GetInvocationList())
                {
                    managedDelegate = (IInvisibleSwitchInstrumentEvents_MouseDoubleClicked_EventHandler)clientDelegate;
                    // We don't want to let clients to cause exceptions on the server where events are fired.
                    // Otherwise they could cause crashes by badly written event handler on their side.
                    try
                    {
                        managedDelegate(this);
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion

        #endregion
        #region IViInvisibleSwitchInstrument
        // Every automation member follows the same pattern. When STAInvoker reports that a
        // re-dispatch is needed, a delegate bound to this very accessor, looked up by its fully
        // qualified explicit name, is run through STAInvoker. Otherwise the work runs inside an
        // AutomationFlag scope and throws COMException for invalid objects. Renaming the interface
        // or namespace breaks the name lookup at run time, where Delegate.CreateDelegate throws
        // ArgumentException.
        InvisibleSwitchModeConstants IViInvisibleSwitchInstrument.Mode
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<InvisibleSwitchModeConstants> callDelegate = (STAInvoker.STACallWrapper<InvisibleSwitchModeConstants>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<InvisibleSwitchModeConstants>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_Mode");
                    return (InvisibleSwitchModeConstants)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            // Reads through the internal interface, which returns the mode field
                            // unchanged.
                            return ((IInvisibleSwitchInstrumentInternal)this).Mode;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The value is forwarded with the delegate, so the re-dispatched call receives
                    // the same argument.
                    var callDelegate = (STAInvoker.STACallWrapperVoid<InvisibleSwitchModeConstants>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<InvisibleSwitchModeConstants>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_Mode");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Setting through the internal interface means undefined enum values are
                        // ignored rather than rejected with an error.
                        if (IsValid)
                        {
                            ((IInvisibleSwitchInstrumentInternal)this).Mode = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // Automation access to the on value at source level. Writes pass through the internal
        // setter and then the public setter with its quantization.
        double IViInvisibleSwitchInstrument.OnValueSource
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Double> callDelegate = (STAInvoker.STACallWrapper<System.Double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Double>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_OnValueSource");
                    return (System.Double)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInvisibleSwitchInstrumentInternal)this).OnValueSource;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<System.Double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.Double>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_OnValueSource");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // An invalid object raises COMException instead of changing the value.
                        if (IsValid)
                        {
                            ((IInvisibleSwitchInstrumentInternal)this).OnValueSource = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // Automation access to the converted on value. A numeric write also updates the source
        // value that is later written to the variable.
        double IViInvisibleSwitchInstrument.OnValueConverted
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Double> callDelegate = (STAInvoker.STACallWrapper<System.Double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Double>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_OnValueConverted");
                    return (System.Double)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInvisibleSwitchInstrumentInternal)this).OnValueConverted;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<System.Double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.Double>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_OnValueConverted");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            ((IInvisibleSwitchInstrumentInternal)this).OnValueConverted = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // Automation access to the off source value. It can be changed even in CONSTANT mode,
        // where it is never written.
        double IViInvisibleSwitchInstrument.OffValueSource
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Double> callDelegate = (STAInvoker.STACallWrapper<System.Double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Double>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_OffValueSource");
                    return (System.Double)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInvisibleSwitchInstrumentInternal)this).OffValueSource;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<System.Double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.Double>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_OffValueSource");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            ((IInvisibleSwitchInstrumentInternal)this).OffValueSource = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // Automation access to the converted off value, routed through the internal setter's
        // equality check.
        double IViInvisibleSwitchInstrument.OffValueConverted
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Double> callDelegate = (STAInvoker.STACallWrapper<System.Double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Double>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_OffValueConverted");
                    return (System.Double)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInvisibleSwitchInstrumentInternal)this).OffValueConverted;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<System.Double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.Double>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_OffValueConverted");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            ((IInvisibleSwitchInstrumentInternal)this).OffValueConverted = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // Automation access to the edit-mode flag, which controls hit-testing and edit-mode
        // painting.
        bool IViInvisibleSwitchInstrument.EditMode
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Boolean> callDelegate = (STAInvoker.STACallWrapper<System.Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Boolean>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_EditMode");
                    return (System.Boolean)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInvisibleSwitchInstrumentInternal)this).EditMode;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<System.Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.Boolean>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_EditMode");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            ((IInvisibleSwitchInstrumentInternal)this).EditMode = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // Name is read and written through the core internal interface rather than a member of
        // this class.
        string IViInvisibleSwitchInstrument.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.String> callDelegate = (STAInvoker.STACallWrapper<System.String>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.String>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_Name");
                    return (System.String)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInstrumentCoreInternal)this).Name;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<System.String>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.String>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_Name");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            ((IInstrumentCoreInternal)this).Name = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // Read-only; only the getter exists, with the same re-dispatch and validity check.
        string IViInvisibleSwitchInstrument.TypeName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.String> callDelegate = (STAInvoker.STACallWrapper<System.String>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.String>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_TypeName");
                    return (System.String)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInstrumentCoreInternal)this).TypeName;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // Unlike most members, this getter returns the position without checking IsValid.
        IRectangle IViInvisibleSwitchInstrument.Position
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<torneTec.Common.Automation.IRectangle> callDelegate = (STAInvoker.STACallWrapper<torneTec.Common.Automation.IRectangle>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<torneTec.Common.Automation.IRectangle>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_Position");
                    return (torneTec.Common.Automation.IRectangle)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return ((IInstrumentCoreInternal)this).Position;
                    }
                }
            }
        }

        // UniqueID comes from the core internal interface after the validity check.
        int IViInvisibleSwitchInstrument.UniqueID
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Int32> callDelegate = (STAInvoker.STACallWrapper<System.Int32>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Int32>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_UniqueID");
                    return (System.Int32)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInstrumentCoreInternal)this).UniqueID;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // Parent is returned as a plain object, so the re-dispatched call needs no cast.
        object IViInvisibleSwitchInstrument.Parent
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Object> callDelegate = (STAInvoker.STACallWrapper<System.Object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Object>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_Parent");
                    return m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInstrumentCoreInternal)this).Parent;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // Selection state is read-only here; Select, SelectMulti and Deselect change it.
        bool IViInvisibleSwitchInstrument.Selected
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Boolean> callDelegate = (STAInvoker.STACallWrapper<System.Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Boolean>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_Selected");
                    return (System.Boolean)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInstrumentCoreInternal)this).Selected;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // Reads and writes the main-item flag through the core internal interface.
        bool IViInvisibleSwitchInstrument.IsMainItem
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Boolean> callDelegate = (STAInvoker.STACallWrapper<System.Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Boolean>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_IsMainItem");
                    return (System.Boolean)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((IInstrumentCoreInternal)this).IsMainItem;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<System.Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.Boolean>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_IsMainItem");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            ((IInstrumentCoreInternal)this).IsMainItem = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // Neither accessor checks IsValid, so Active can be read and set on an invalid object.
        bool IViInvisibleSwitchInstrument.Active
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Boolean> callDelegate = (STAInvoker.STACallWrapper<System.Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Boolean>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_Active");
                    return (System.Boolean)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return ((IInstrumentCoreInternal)this).Active;
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<System.Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.Boolean>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_Active");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        ((IInstrumentCoreInternal)this).Active = value;
                    }
                }
            }
        }

        // The additional write variables come from the base class's
        // ISupportsAdditionalWriteVariablesInternal implementation.
        IViAdditionalWriteVariables IViInvisibleSwitchInstrument.AdditionalWriteVariables
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IViAdditionalWriteVariables> callDelegate = (STAInvoker.STACallWrapper<IViAdditionalWriteVariables>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IViAdditionalWriteVariables>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_AdditionalWriteVariables");
                    return (IViAdditionalWriteVariables)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((ISupportsAdditionalWriteVariablesInternal)this).AdditionalWriteVariables;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // The main variable is read and assigned through ISupportsMainVariableInternal, which the
        // base class implements.
        object IViInvisibleSwitchInstrument.MainVariable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Object> callDelegate = (STAInvoker.STACallWrapper<System.Object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Object>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_MainVariable");
                    return m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((ISupportsMainVariableInternal)this).MainVariable;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<System.Object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.Object>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_MainVariable");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            ((ISupportsMainVariableInternal)this).MainVariable = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // The internal CustomValueConversion is cast to the automation interface type before it is
        // returned.
        IViCustomValueConversion IViInvisibleSwitchInstrument.CustomValueConversion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IViCustomValueConversion> callDelegate = (STAInvoker.STACallWrapper<IViCustomValueConversion>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IViCustomValueConversion>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_CustomValueConversion");
                    return (IViCustomValueConversion)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return (IViCustomValueConversion)((ISupportsMainVariableInternal)this).CustomValueConversion;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // Value goes through ISupportsValueAsDoubleInternal, which this class does not implement
        // itself.
        double IViInvisibleSwitchInstrument.Value
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<System.Double> callDelegate = (STAInvoker.STACallWrapper<System.Double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Double>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_Value");
                    return (System.Double)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((ISupportsValueAsDoubleInternal)this).Value;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<System.Double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<System.Double>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_Value");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            ((ISupportsValueAsDoubleInternal)this).Value = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // WriteMode is read and written through ISupportsWriteModeInternal after the usual
        // validity check.
        WriteMode IViInvisibleSwitchInstrument.WriteMode
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.WriteMode> callDelegate = (STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.WriteMode>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.WriteMode>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.get_WriteMode");
                    return (WriteMode)m_STAInvoker.Call(callDelegate);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            return ((ISupportsWriteModeInternal)this).WriteMode;
                        }
                        throw new COMException("Object is invalid.");
                    }
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callDelegate = (STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.WriteMode>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.WriteMode>), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.set_WriteMode");
                    m_STAInvoker.Call(callDelegate, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        if (IsValid)
                        {
                            ((ISupportsWriteModeInternal)this).WriteMode = value;
                        }
                        else
                        {
                            throw new COMException("Object is invalid.");
                        }
                    }
                }
            }
        }

        // Delete runs without an IsValid check, so deleting an already invalid object raises no
        // COMException here.
        void IViInvisibleSwitchInstrument.Delete()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid callDelegate = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.Delete");
                m_STAInvoker.Call(callDelegate);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    ((IInstrumentCoreInternal)this).Delete();
                }
            }
        }

        // Deselect runs only on a valid object; otherwise COMException is thrown.
        void IViInvisibleSwitchInstrument.Deselect()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid callDelegate = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.Deselect");
                m_STAInvoker.Call(callDelegate);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    if (IsValid)
                    {
                        ((IInstrumentCoreInternal)this).Deselect();
                    }
                    else
                    {
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // Select goes through the core internal interface after the validity check.
        void IViInvisibleSwitchInstrument.Select()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid callDelegate = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.Select");
                m_STAInvoker.Call(callDelegate);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    if (IsValid)
                    {
                        ((IInstrumentCoreInternal)this).Select();
                    }
                    else
                    {
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // SelectMulti uses the same validity check and re-dispatch as Select.
        void IViInvisibleSwitchInstrument.SelectMulti()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid callDelegate = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.SelectMulti");
                m_STAInvoker.Call(callDelegate);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    if (IsValid)
                    {
                        ((IInstrumentCoreInternal)this).SelectMulti();
                    }
                    else
                    {
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // Z-order changes go through IZOrderInternal; this is the first of four such members.
        void IViInvisibleSwitchInstrument.MoveDown()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid callDelegate = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.MoveDown");
                m_STAInvoker.Call(callDelegate);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    if (IsValid)
                    {
                        ((IZOrderInternal)this).MoveDown();
                    }
                    else
                    {
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // Moves the instrument one step in z-order via IZOrderInternal after the validity check.
        void IViInvisibleSwitchInstrument.MoveUp()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid callDelegate = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.MoveUp");
                m_STAInvoker.Call(callDelegate);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    if (IsValid)
                    {
                        ((IZOrderInternal)this).MoveUp();
                    }
                    else
                    {
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // Moves the instrument to the top of the z-order when valid.
        void IViInvisibleSwitchInstrument.MoveToTop()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid callDelegate = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.MoveToTop");
                m_STAInvoker.Call(callDelegate);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    if (IsValid)
                    {
                        ((IZOrderInternal)this).MoveToTop();
                    }
                    else
                    {
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }

        // Moves the instrument to the bottom of the z-order when valid; an invalid object raises
        // COMException.
        void IViInvisibleSwitchInstrument.MoveToBottom()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid callDelegate = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViInvisibleSwitchInstrument.MoveToBottom");
                m_STAInvoker.Call(callDelegate);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    if (IsValid)
                    {
                        ((IZOrderInternal)this).MoveToBottom();
                    }
                    else
                    {
                        throw new COMException("Object is invalid.");
                    }
                }
            }
        }
        #endregion
	}
}
