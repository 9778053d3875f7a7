// Stand-in for the host application: its renderer, search criteria, instrument icon, event arguments and Win32 calls.
using System;
using System.Drawing;

namespace torneTec.Visualization.Renderer
{
	/// <summary>
	/// Draws the marks of a disabled instrument.
	/// </summary>
	public static class DisabledRenderer
	{
		/// <summary>Draws the two diagonals of <paramref name="rect"/>, one in each colour.</summary>
		public static void DrawDisabledCross(Graphics graphics, Rectangle rect, Color leftUpColor, Color rightDownColor)
		{
			using (Pen leftUp = new Pen(leftUpColor))
			using (Pen rightDown = new Pen(rightDownColor))
			{
				graphics.DrawLine(leftUp, rect.Left, rect.Top, rect.Right - 1, rect.Bottom - 1);
				graphics.DrawLine(rightDown, rect.Right - 1, rect.Top, rect.Left, rect.Bottom - 1);
			}
		}
	}
}

namespace torneTec.Visualization.Searching
{
	public class SearchCriterionFullText { }
	public class SearchCriterionInstrumentName { }
	public class SearchCriterionVariableName { }
	public class SearchCriterionUnconnected { }
	public class SearchCriterionInvalidConnection { }
}

namespace torneTec.Instrumentation
{
	/// <summary>
	/// The icon that the host's instrument list shows.
	/// </summary>
	public interface IInstrumentIcon
	{
		Icon Icon { get; }
	}
}

namespace torneTec.Common.Types.Automation.Events
{
	/// <summary>
	/// The new active state of an instrument.
	/// </summary>
	public class ActiveStateChangedEventArgs : EventArgs
	{
		public ActiveStateChangedEventArgs(bool isActive)
		{
			IsActive = isActive;
		}

		public bool IsActive { get; }
	}
}

namespace torneTec.Common.Interop.Win32Native
{
	/// <summary>
	/// Win32 calls.
	/// </summary>
	public static class User32
	{
		/// <summary>There are no Win32 icon handles here: reports success.</summary>
		public static bool DestroyIcon(IntPtr hIcon)
		{
			return true;
		}
	}
}
