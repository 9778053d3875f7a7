// Stand-in for the host application: its variables, as the plug-in sees them through VariableAccessLib.
using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.Common.VariableAccessLib
{
	/// <summary>
	/// The data types of a variable.
	/// </summary>
	public enum VaDataTypeConstants
	{
		vaInt8,
		vaUInt8,
		vaInt16,
		vaUInt16,
		vaInt32,
		vaUInt32,
		vaFloat32,
		vaFloat64,
		vaString
	}

	/// <summary>
	/// The characteristics of a variable.
	/// </summary>
	public enum VaVariableCharacteristicsConstants
	{
		Parameter,
		Measurement
	}

	/// <summary>
	/// The conversion types of a variable.
	/// </summary>
	public enum VaVariableConversionTypeConstants
	{
		vaNoConversion,
		vaLinear,
		vaEnumConversion,
		vaImplicitPhysical,
		vaImplicitRaw,
		vaPiecewiseLinear,
		vaPolynomial,
		vaRationalPolynomial
	}

	/// <summary>
	/// Information about a variable that is to be connected.
	/// </summary>
	public interface IVaVariableInfo
	{
		VaDataTypeConstants DataType { get; }
		VaVariableCharacteristicsConstants VariableCharacteristics { get; }
		bool IsBitVariable { get; }
	}

	/// <summary>
	/// The conversion of a variable.
	/// </summary>
	public interface IVaVariableConversionInfo
	{
		VaVariableConversionTypeConstants ConversionType { get; }
	}

	/// <summary>
	/// The variables that are to be connected.
	/// </summary>
	public interface IVaVariableInfos : IEnumerable
	{
	}

	/// <summary>
	/// A list of variables that are to be connected.
	/// </summary>
	public class VaVariableInfos : List<IVaVariableInfo>, IVaVariableInfos
	{
	}

	/// <summary>
	/// A variable of the host: its description, its linear conversion and its source value.
	/// </summary>
	[Serializable]
	public class VaVariable : IVaVariableInfo, IVaVariableConversionInfo
	{
		private double m_SourceValue;

		/// <summary>Raised when the source value is written.</summary>
		[field: NonSerialized]
		public event EventHandler Changed;

		public string Name { get; set; }
		public VaDataTypeConstants DataType { get; set; }
		public VaVariableCharacteristicsConstants VariableCharacteristics { get; set; }
		public bool IsBitVariable { get; set; }
		public VaVariableConversionTypeConstants ConversionType { get; set; }
		/// <summary>Converted = source * Factor + Offset, for a linear conversion.</summary>
		public double Factor { get; set; } = 1;
		public double Offset { get; set; }
		public bool ReadOnly { get; set; }

		/// <summary>
		/// Gets or sets the value on source level.
		/// </summary>
		public double SourceValue
		{
			get { return m_SourceValue; }
			set
			{
				m_SourceValue = value;
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
