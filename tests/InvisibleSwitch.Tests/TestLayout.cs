using System;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Instruments;
using torneTec.Visualization.Layouter;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace InvisibleSwitch.Tests
{
	/// <summary>
	/// The host's layout window, with the mouse, keys, focus and painting that a user's window system would send it.
	/// </summary>
	internal class TestLayout : LayoutWindow
	{
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_KEYUP = 0x0101;

		/// <summary>A float parameter whose converted value is source * 0.5: converted on 1 is source 2.</summary>
		public static VaVariable NewVariable(VaDataTypeConstants dataType = VaDataTypeConstants.vaFloat32)
		{
			return new VaVariable { Name = "Model/Switch", DataType = dataType, ConversionType = VaVariableConversionTypeConstants.vaLinear, Factor = 0.5 };
		}

		/// <summary>Adds a new switch and connects <paramref name="variable"/> to it, as the host does.</summary>
		public InvisibleSwitchInstrument AddSwitch(VaVariable variable)
		{
			InvisibleSwitchInstrument instrument = new InvisibleSwitchInstrument();
			Add(instrument);
			if (variable != null)
				instrument.ConnectionObjectInternal.Connect(new VaVariableInfos { variable });
			return instrument;
		}

		public void Press(MouseButtons button = MouseButtons.Left)
		{
			OnMouseDown(new MouseEventArgs(button, 1, 40, 40, 0));
		}

		public void Release(MouseButtons button = MouseButtons.Left)
		{
			OnMouseUp(new MouseEventArgs(button, 1, 40, 40, 0));
		}

		public void ClickSwitch(MouseButtons button = MouseButtons.Left)
		{
			Press(button);
			Release(button);
		}

		public void DoubleClickSwitch()
		{
			OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, 40, 40, 0));
		}

		/// <summary>Sends a Return key down as the message loop does; true if it was taken.</summary>
		public bool ReturnDown()
		{
			Message msg = Message.Create(IntPtr.Zero, WM_KEYDOWN, (IntPtr)Keys.Return, IntPtr.Zero);
			return PreProcessMessage(ref msg);
		}

		/// <summary>Sends a Return key up to the window.</summary>
		public void ReturnUp()
		{
			Message msg = Message.Create(IntPtr.Zero, WM_KEYUP, (IntPtr)Keys.Return, IntPtr.Zero);
			WndProc(ref msg);
		}

		public void LoseFocus()
		{
			OnLostFocus(EventArgs.Empty);
		}

		/// <summary>Paints the layout onto a white 100 x 100 bitmap.</summary>
		public Bitmap PaintToBitmap()
		{
			Bitmap bitmap = new Bitmap(100, 100);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				OnPaint(new PaintEventArgs(graphics, new Rectangle(0, 0, 100, 100)));
			}
			return bitmap;
		}
	}
}
