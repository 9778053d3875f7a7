// Stand-in for the host application: the variable manager that wraps the variable connected to an instrument.
using System;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Automation;

namespace torneTec.Visualization
{
	/// <summary>
	/// Reads and writes a value as double.
	/// </summary>
	public interface IValueAccessAsDouble
	{
		double SourceValue { get; set; }
	}

	/// <summary>
	/// The base of the variable managers of a connection.
	/// </summary>
	[Serializable]
	public abstract class VariableManagerBase
	{
	}

	/// <summary>
	/// Wraps the connected variable (none at first): its value, its conversion and its quantization.
	/// </summary>
	[Serializable]
	public class VariableManager : VariableManagerBase, IValueAccessAsDouble, IViCustomValueConversion
	{
		#region Fields
		private VaVariable m_Variable;
		#endregion

		/// <summary>Raised when a variable is connected.</summary>
		[field: NonSerialized]
		public event EventHandler VariableChanged;

		#region Properties
		/// <summary>Gets the connected variable, or null.</summary>
		public VaVariable Variable
		{
			get { return m_Variable; }
			internal set
			{
				m_Variable = value;
				VariableChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>Gets whether a variable is connected.</summary>
		public bool Enabled
		{
			get { return m_Variable != null; }
		}

		/// <summary>Gets whether the connected variable is read-only.</summary>
		public bool ReadOnly
		{
			get { return m_Variable != null && m_Variable.ReadOnly; }
		}

		/// <summary>Gets or sets the source value of the connected variable.</summary>
		public double SourceValue
		{
			get { return m_Variable != null ? m_Variable.SourceValue : 0; }
			set
			{
				if (m_Variable != null)
					m_Variable.SourceValue = value;
			}
		}

		/// <summary>Gets whether both levels are numbers, which is not so for a verbal (enum) conversion.</summary>
		public bool IsSourceAndConvertedDataTypeNumeric
		{
			get { return m_Variable == null || m_Variable.ConversionType != VaVariableConversionTypeConstants.vaEnumConversion; }
		}

		private bool IsLinear
		{
			get { return m_Variable != null && m_Variable.ConversionType == VaVariableConversionTypeConstants.vaLinear; }
		}
		#endregion

		#region Methods
		/// <summary>Converts source values into converted values, in place.</summary>
		public void CalculateConvertedValues(double[] values)
		{
			if (!IsLinear)
				return;
			for (int i = 0; i < values.Length; i++)
				values[i] = values[i] * m_Variable.Factor + m_Variable.Offset;
		}

		/// <summary>Converts converted values into source values, in place.</summary>
		public void CalculateSourceValues(double[] values)
		{
			if (!IsLinear)
				return;
			for (int i = 0; i < values.Length; i++)
				values[i] = (values[i] - m_Variable.Offset) / m_Variable.Factor;
		}

		/// <summary>Rounds source values to the data type of the variable.</summary>
		public double[] QuantizeSource(double[] values)
		{
			double[] result = (double[])values.Clone();
			double min, max;
			switch (m_Variable != null ? m_Variable.DataType : VaDataTypeConstants.vaFloat64)
			{
				case VaDataTypeConstants.vaInt8: min = sbyte.MinValue; max = sbyte.MaxValue; break;
				case VaDataTypeConstants.vaUInt8: min = byte.MinValue; max = byte.MaxValue; break;
				case VaDataTypeConstants.vaInt16: min = short.MinValue; max = short.MaxValue; break;
				case VaDataTypeConstants.vaUInt16: min = ushort.MinValue; max = ushort.MaxValue; break;
				case VaDataTypeConstants.vaInt32: min = int.MinValue; max = int.MaxValue; break;
				case VaDataTypeConstants.vaUInt32: min = uint.MinValue; max = uint.MaxValue; break;
				case VaDataTypeConstants.vaFloat32:
					for (int i = 0; i < result.Length; i++)
						result[i] = (float)result[i];
					return result;
				default:
					return result;
			}
			for (int i = 0; i < result.Length; i++)
				result[i] = Math.Max(min, Math.Min(max, Math.Round(result[i])));
			return result;
		}

		/// <summary>Converts converted values to source, quantizes them and converts them back.</summary>
		public double[] QuantizeConverted(double[] values)
		{
			double[] result = (double[])values.Clone();
			CalculateSourceValues(result);
			result = QuantizeSource(result);
			CalculateConvertedValues(result);
			return result;
		}
		#endregion
	}
}
