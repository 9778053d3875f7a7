/*
 * Reads the switch as a PropertyGrid shows it: which properties are listed, their category, texts
 * and read-only state, and how values edited in the grid are rounded to the variable type and
 * converted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.Automation.Enums;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Instruments;
using Xunit;

namespace InvisibleSwitch.Tests
{
	public class PropertyGridTests
	{
		private static Dictionary<string, GridItem> GridProperties(PropertyGrid grid)
		{
			// Refresh rebuilds the items. The walk up from the selected item reaches the root,
			// whose children are categories, and their children are flattened into a map by label,
			// which throws on a duplicate label.
			grid.Refresh();
			GridItem root = grid.SelectedGridItem;
			while (root.Parent != null)
				root = root.Parent;
			return root.GridItems.Cast<GridItem>().SelectMany(category => category.GridItems.Cast<GridItem>()).ToDictionary(item => item.Label);
		}

		[Fact]
		public void GridListsTheSwitchPropertiesWithTheirTexts()
		{
			InvisibleSwitchInstrument instrument = new TestLayout().AddSwitch(TestLayout.NewVariable());
			PropertyGrid grid = new PropertyGrid { SelectedObject = instrument };

			Dictionary<string, GridItem> properties = GridProperties(grid);
			Assert.Equal(new[] { "EditMode", "OffValue", "OnValue", "SwitchMode" }, properties.Keys.OrderBy(label => label));
			Assert.Equal("InvisibleSwitch", properties["OnValue"].Parent.Label);
			Assert.Equal("Returns or sets the invisible switch mode.", properties["SwitchMode"].PropertyDescriptor.Description);
			Assert.Equal("1", properties["OnValue"].GridItems["ConvertedValue"].Value.ToString());
			Assert.True(properties["OffValue"].PropertyDescriptor.IsReadOnly);

			instrument.SwitchMode = InvisibleSwitchModeConstants.SWITCH_CLICK;
			// OffValue becomes editable once the mode is SWITCH_CLICK.
			Assert.False(GridProperties(grid)["OffValue"].PropertyDescriptor.IsReadOnly);
		}

		[Fact]
		public void EditedValuesAreQuantizedAndConvertedThroughTheVariable()
		{
			VaVariable variable = TestLayout.NewVariable(VaDataTypeConstants.vaInt16);
			variable.Offset = 1;
			InvisibleSwitchInstrument instrument = new TestLayout().AddSwitch(variable);

			// With offset 1 and a factor of 0.5, converted 3.3 gives source 4.6, which rounds to 5
			// and shows as 3.5; source 6.8 rounds to 7 and shows as 7 × 0.5 + 1 = 4.5.
			instrument.OnValue.ConvertedValue = 3.3;
			Assert.Equal(5, instrument.OnValueSource);
			Assert.Equal(3.5, instrument.OnValueConverted);

			instrument.OffValue.SourceValue = 6.8;
			Assert.Equal(7, instrument.OffValueSource);
			Assert.Equal(4.5, instrument.OffValueConverted);

			// NaN and infinity are ignored and leave the earlier values in place.
			instrument.OnValue.ConvertedValue = double.NaN;
			instrument.OffValue.SourceValue = double.PositiveInfinity;
			Assert.Equal(5, instrument.OnValueSource);
			Assert.Equal(3.5, instrument.OnValueConverted);
			Assert.Equal(7, instrument.OffValueSource);
		}
	}
}
