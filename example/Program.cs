// The start: a window that does the host's part for one InvisibleSwitch, with the host stand-in from stubs/.
using System;
using System.Windows.Forms;
using torneTec.Common.Keyboard;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Instruments;
using torneTec.Visualization.Layouter;

namespace InvisibleSwitchExample
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			// Key bindings are loaded from the switch's assembly before the switch is made, as the
			// keyboard tests also do, so that pressing Return can reach it.
			KeyboardManager.LoadKeyBindings(typeof(InvisibleSwitchInstrument).Assembly);
			InstrumentCatalogEntry entry = new InstrumentCatalogEntry(typeof(InvisibleSwitchInstrument));
			// This is a linear Float32 parameter with factor 0.5, and the label below shows source
			// × factor + offset, so a source of 2 reads as converted 1.
			VaVariable variable = new VaVariable { Name = "Model/Switch", DataType = VaDataTypeConstants.vaFloat32, VariableCharacteristics = VaVariableCharacteristicsConstants.Parameter, ConversionType = VaVariableConversionTypeConstants.vaLinear, Factor = 0.5 };

			Form form = new Form { Text = entry.DisplayName, Icon = entry.Icon, Width = 560, Height = 360 };
			LayoutWindow layout = new LayoutWindow { Dock = DockStyle.Fill };
			InvisibleSwitchInstrument instrument = new InvisibleSwitchInstrument();
			layout.Add(instrument);
			instrument.ConnectionObjectInternal.Connect(new VaVariableInfos { variable });
			PropertyGrid grid = new PropertyGrid { SelectedObject = instrument, Dock = DockStyle.Right, Width = 300 };
			Label valueLine = new Label { Dock = DockStyle.Bottom, Text = "Click the switch's area (top left, 80 x 80) or press Return on it." };
			variable.Changed += (sender, e) => valueLine.Text = variable.Name + " = " + variable.SourceValue + " (converted " + (variable.SourceValue * variable.Factor + variable.Offset) + ")";
			// The grid is refreshed on every PropertyChanged of the switch, so it shows values
			// changed by clicks or automation.
			instrument.PropertyChanged += (sender, e) => grid.Refresh();
			form.Controls.AddRange(new Control[] { layout, grid, valueLine });
			Application.Run(form);
		}
	}
}
