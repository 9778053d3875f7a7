/*
 * Checks which variables the switch accepts: Connect's result is compared with the expectation,
 * and the first variable manager then shows the variable taken or, if refused, the manager
 * disabled. A Float64 measurement and a UInt8 bit variable with linear conversion are accepted;
 * non-linear conversions on numeric types and a String variable are refused.
 */
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization;
using torneTec.Visualization.Instruments;
using Xunit;

namespace InvisibleSwitch.Tests
{
	public class ConnectTests
	{
		private static VariableManager Connect(InvisibleSwitchInstrument instrument, VaVariable variable, bool expected)
		{
			Assert.Equal(expected, instrument.ConnectionObjectInternal.Connect(new VaVariableInfos { variable }));
			// The switch's main variable sits in the manager at index 0.
			return (VariableManager)instrument.ConnectionObjectInternal.GetAllVariableManagersInternal()[0];
		}

		[Fact]
		public void FloatMeasurementAndIntegerBitParameterWithLinearConversionAreConnected()
		{
			VaVariable measurement = new VaVariable { DataType = VaDataTypeConstants.vaFloat64, VariableCharacteristics = VaVariableCharacteristicsConstants.Measurement };
			Assert.Same(measurement, Connect(new InvisibleSwitchInstrument(), measurement, true).Variable);
			VaVariable bit = new VaVariable { DataType = VaDataTypeConstants.vaUInt8, IsBitVariable = true, ConversionType = VaVariableConversionTypeConstants.vaLinear, Factor = 2 };
			Assert.Same(bit, Connect(new InvisibleSwitchInstrument(), bit, true).Variable);
		}

		/// <summary>
		/// Each row pairs a refused conversion with a numeric type, so the conversion alone causes
		/// the refusal; the last row is refused for its data type.
		/// </summary>
		[Theory]
		[InlineData(VaVariableConversionTypeConstants.vaEnumConversion, VaDataTypeConstants.vaInt32)]
		[InlineData(VaVariableConversionTypeConstants.vaImplicitPhysical, VaDataTypeConstants.vaInt32)]
		[InlineData(VaVariableConversionTypeConstants.vaImplicitRaw, VaDataTypeConstants.vaInt32)]
		[InlineData(VaVariableConversionTypeConstants.vaPiecewiseLinear, VaDataTypeConstants.vaFloat32)]
		[InlineData(VaVariableConversionTypeConstants.vaPolynomial, VaDataTypeConstants.vaFloat32)]
		[InlineData(VaVariableConversionTypeConstants.vaRationalPolynomial, VaDataTypeConstants.vaFloat32)]
		[InlineData(VaVariableConversionTypeConstants.vaNoConversion, VaDataTypeConstants.vaString)]
		public void RefusedVariablesLeaveTheSwitchUnconnected(VaVariableConversionTypeConstants conversion, VaDataTypeConstants dataType)
		{
			VaVariable variable = new VaVariable { DataType = dataType, ConversionType = conversion };
			// A refused variable still leaves a manager, but a disabled one.
			Assert.False(Connect(new InvisibleSwitchInstrument(), variable, false).Enabled);
		}
	}
}
