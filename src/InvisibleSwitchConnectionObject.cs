using System;
using System.Runtime.Serialization;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Base;

namespace torneTec.Visualization.Instruments
{
    /// <summary>
    /// Implements the connection object that is used by the instrument. 
    /// </summary>
    [Serializable()]
    public class InvisibleSwitchConnectionObject : ConnectionObjectSingleAdditionalWrite
    {

        #region Constructors

        /// <summary>
        /// Standard constructor. Returns a default InvisibleSwitchConnectionObject that is not connected to any variables.
        /// </summary>
        /// <param name="owner">The owning <see cref="torneTec.Visualization.Base.ConnectableInstrument"/>.</param>
        public InvisibleSwitchConnectionObject(ConnectableInstrument owner)
            : base(owner) { }

        /// <summary>
        /// The deserialization constructor needed by .NET for implementing ISerializable. 
        /// </summary>
        /// <param name="info">The serialized data of the object.</param>
        /// <param name="context">The streaming context from which the object is deserialized.</param>
        protected InvisibleSwitchConnectionObject(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        #endregion Constructors

        #region ISerializable interface implementation

        #region GetObjectData

        /// <summary>
        /// Gets the object data needed for instrument's serialization. 
        /// </summary>
        /// <param name="info">The info object containing the object's serialized data.</param>
        /// <param name="context">The streaming context of the serialized object.</param>
        /// <remarks>This method is required by .NET for implementing ISerializable.</remarks>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base connection data is written first so the base deserialization constructor
            // finds its own entries alongside this class's entry.
            base.GetObjectData(info, context);
            // This entry stores a fixed value of 1 under this class's name in the saved layout.
            info.AddValue("InvisibleSwitchConnectionObject", 1, typeof(int));
        }

        #endregion GetObjectData

        #endregion ISerializable interface implementation

        #region VariablesAreSupported

        /// <summary>
        /// Checks whether the <paramref name="variables"/> are supported by the instrument.
        /// </summary>
        /// <param name="variables">Information about variables that the user intends to connect.</param>
        /// <returns><b>True</b> if all <paramref name="variables"/> are supported, else <b>false</b>.</returns>
        public override bool VariablesAreSupported(IVaVariableInfos variables)
        {//check if the data types and attributes that you use in
            //the ConnectionObject are supported by the instrument
            bool toReturn = true;
            IVaVariableConversionInfo convInfo;
            // A null collection is treated as supported and returns true.
            if (variables != null)
            {
                foreach (IVaVariableInfo variable in variables)
                {
                    // Null entries in the collection are skipped and never cause a rejection.
                    if (variable != null)
                    {
                        // The conversion type is read from the same variable object through its
                        // IVaVariableConversionInfo view, because the plain variable info does not
                        // expose it.
                        convInfo = variable as IVaVariableConversionInfo;
                        //check data type
                        if (!OwningInstrumentsAttributes.IsDataTypeSupported(variable.DataType) || !OwningInstrumentsAttributes.IsVariableCharacteristicSupported(variable.VariableCharacteristics))
                        {
                            toReturn = false;
                            // One unsupported variable makes the whole set unsupported, so the
                            // loop stops at the first failure.
                            break;//leave foreach
                        }
                        // A variable is refused when it is a bit variable and the instrument does
                        // not allow bit variables, or when its conversion is an enum, implicit
                        // physical, implicit raw, piecewise linear, polynomial or rational
                        // polynomial conversion; any other conversion type passes this check.
                        if ((variable.IsBitVariable && !OwningInstrumentsAttributes.SupportsBitVariables) ||
                            (convInfo.ConversionType == VaVariableConversionTypeConstants.vaEnumConversion
                            ||
                            convInfo.ConversionType == VaVariableConversionTypeConstants.vaImplicitPhysical
                            ||
                            convInfo.ConversionType == VaVariableConversionTypeConstants.vaImplicitRaw
                            ||
                            convInfo.ConversionType == VaVariableConversionTypeConstants.vaPiecewiseLinear
                            ||
                            convInfo.ConversionType == VaVariableConversionTypeConstants.vaPolynomial
                            ||
                            convInfo.ConversionType == VaVariableConversionTypeConstants.vaRationalPolynomial)
                           )
                        {
                            toReturn = false;
                            break;//leave foreach
                        }
                    }
                }
            }
            // An empty collection also returns true, since no variable can fail a check.
            return toReturn;
        }

        #endregion VariablesAreSupported
    }
}
