namespace torneTec.Visualization.Instruments
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Design;
    using global::torneTec.Common.Automation;
    using global::torneTec.Common.Automation.Enums;
    using global::torneTec.Common.Interop.Win32Native;
    using global::torneTec.Instrumentation;
    using global::torneTec.Instrumentation.ValueMode;
    using global::torneTec.Instrumentation.Core;

    #region Deployment

    /// <summary>
    /// Implements the icon of instrument.
    /// </summary>
    public class InvisibleSwitchIcon : IInstrumentIcon, IDisposable
    {
        private Icon m_Icon = null;
        /// <summary>
        /// Gets the icon.
        /// </summary>
        [BrowsableAttribute(false)]
        public Icon Icon
        {
            get
            {
                return m_Icon;
            }
            set
            {
                m_Icon = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvisibleSwitchIcon"/> class.
        /// </summary>
        public InvisibleSwitchIcon()
        {
            // Each instance takes its own icon from the resources, and Dispose destroys it.
            Icon = Properties.Resources.InvisibleSwitchInstrument_16;
        }

        #region IDisposable Members

        /// <summary>
        /// <see cref="IDisposable.Dispose"/>.
        /// </summary>
        public void Dispose()
        {
            // Dispose may be called only once. It clears m_Icon at the end, so a second call, or a
            // call after Icon was set to null, throws a NullReferenceException.
            User32.DestroyIcon(m_Icon.Handle);
            // The native handle is destroyed first, while m_Icon still holds it. The managed
            // wrapper is disposed after that.
            m_Icon.Dispose();
            m_Icon = null;
        }
        #endregion
    }
    #endregion

    #region TypeConverter
    /// <summary>
    /// Implements the class to Type the InvisibleSwitch instrument.        
    /// </summary>
    public class InvisibleSwitchExpandableObjectConverter : InstrumentRootConverter
    {
        #region Query
        /// <summary>
        /// <see cref="TypeConverter.GetProperties(ITypeDescriptorContext, Object, Attribute[])"/>. 
        /// Returns the instrument properties.
        /// </summary>
        /// <param name="context"><para>
        /// A formatter context. This object can be used to get additional information about the environment this converter is being invoked 
        /// from. This may be null, so you should always check. Also, properties on the context object may also return null.
        /// </para>
        /// </param>
        /// <param name="value"><para>
        /// Object instance that should return properties.
        /// </para>
        /// </param>
        /// <param name="attributes"><para>
        /// Array of property System.Attribute instances to use as a filter. This can be a null reference (Nothing in Visual Basic), in which case all properties 
        /// are returned regardless of their core.
        /// </para>
        /// </param>
        /// <returns><para>
        /// The implemented instrument properties. 
        /// </para>
        /// </returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            List<PropertyDescriptor> propertiesToReturn = new List<PropertyDescriptor>();
            PropertyDescriptorCollection properties = base.GetProperties(context, value, attributes);

            // A null value gives an empty collection rather than the base properties, so nothing
            // is listed without an instance.
            if (value != null)
            {
                foreach (PropertyDescriptor propertyDescriptor in properties)
                {
                    // The match is exact and case-sensitive. Renaming either base property would
                    // let it show up in the property list again.
                    if (propertyDescriptor.Name == "UseCustomColors" || propertyDescriptor.Name == "UseCustomFonts")
                    {
                        continue;
                    }

                    propertiesToReturn.Add(propertyDescriptor);
                }
            }

            return new PropertyDescriptorCollection(propertiesToReturn.ToArray());
        }
        #endregion
    }
    #endregion

    #region Commands

    /// <summary>
    /// Implements the instrument-related definitions of command-IDs, group-IDs 
    /// and toolbar-positions. 
    /// </summary>
    internal class InvisibleSwitchCommandIDs
    {
        /// <summary>
        /// Defines the Unpressed Enter hotkey that is used for setting a specified widget 
        /// from non-pressed state to pressed state. 
        /// </summary>
        public const int ID_INVISIBLESWITCH_UNPRESSED_ENTER = 37750;

        /// <summary>
        /// Defines the Pressed Enter hotkey that is used for setting a specified 
        /// widget from pressed state back to normal mode. 
        /// </summary>
        public const int ID_INVISIBLESWITCH_PRESSED_ENTER = 37751;
    }
    #endregion

    namespace MFCDeserialization
    {
        #region Reading

        /// <summary>
        /// Implements the instrument reader for the InvisibleSwitch instrument.
        /// </summary>
        public class InvisibleSwitchReader : WindowlessControlReader
        {
            #region Fields
            private bool m_FocusBorderEnabled;

            private double m_OnValue;
            private double m_OffValue;
            private int m_Mode;
            private bool m_SwitchEnabled;

            #endregion

            #region Properties
            internal double OnValue
            {
                get { return m_OnValue; }
            }

            internal double OffValue
            {
                get { return m_OffValue; }
            }

            internal InvisibleSwitchModeConstants SwitchMode
            {
                // The stored integer is cast without a range check, so a value outside the enum
                // still comes back as an InvisibleSwitchModeConstants value.
                get { return (InvisibleSwitchModeConstants)m_Mode; }
            }
            #endregion

            #region Constructor
            /// <summary>
            /// Initializes a new instance of the <see cref="InvisibleSwitchReader"/> class.
            /// </summary>
            /// <param name="streamToRead">The stream to read the data from.</param>
            public InvisibleSwitchReader(System.Runtime.InteropServices.ComTypes.IStream streamToRead)
                : base(streamToRead)
            {
                // This virtual call runs inside the base-initialised constructor. An override in a
                // derived reader would run before that class's own constructor body.
                InitializeInstrumentElementReaders();
            }
            #endregion

            #region Methods
            /// <summary>
            /// <see cref="BaseControlReader.InitializeInstrumentElementReaders()"/>.
            /// </summary>
            public override void InitializeInstrumentElementReaders()
            {
            }

            /// <summary>
            /// Creates the <see cref="ValueModeDataRecyclerReader"/>.
            /// </summary>
            /// <returns>The <see cref="ValueModeDataRecyclerReader"/> instance.</returns>
            public override ValueReader GetValueReader()
            {
                // The value part of the stream is read as a ValueModeDataRecycler, which this
                // instrument extends.
                return new ValueModeDataRecyclerReader();
            }

            /// <summary>
            /// Reads the properties of an MFC control.
            /// </summary>
            /// <param name="streamToRead">The stream that contains the serialized data.</param>
            public override void DoPropExchange(System.Runtime.InteropServices.ComTypes.IStream streamToRead)
            {
                // The base reader must consume its part of the stream first, and the reads below
                // must keep this exact order and these exact types, since each read starts where
                // the previous one stopped.
                base.DoPropExchange(streamToRead);
                // The focus-border flag is read even though no property returns it, so that the on
                // value and later fields start at the right stream position.
                m_FocusBorderEnabled = BaseTypeReader.ReadBool(streamToRead);

                m_OnValue = BaseTypeReader.ReadDouble(streamToRead);
                m_OffValue = BaseTypeReader.ReadDouble(streamToRead);
                m_Mode = BaseTypeReader.ReadInt32(streamToRead);
                // The switch-enabled flag is read for the same reason. Any field added to the
                // saved layout must be read here in the same place.
                m_SwitchEnabled = BaseTypeReader.ReadBool(streamToRead);
            }
            #endregion
        }
        #endregion
    }
}
