// Stand-in for the host application: keyboard contexts and the key bindings that a plug-in ships.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Visualization.Layouter;

namespace torneTec.Common.Keyboard
{
	/// <summary>
	/// A named set of key bindings, with the context it falls back to.
	/// </summary>
	public interface IKeyboardContext
	{
		string Name { get; }
		IKeyboardContext Parent { get; }
	}

	/// <summary>
	/// A keyboard context.
	/// </summary>
	public class KeyboardContextImpl : IKeyboardContext
	{
		public KeyboardContextImpl(string name)
			: this(name, null) { }

		public KeyboardContextImpl(string name, IKeyboardContext parent)
		{
			Name = name;
			Parent = parent;
		}

		public string Name { get; }
		public IKeyboardContext Parent { get; }
	}

	/// <summary>
	/// Looks keys up in the loaded bindings and hands their commands to the layout window.
	/// </summary>
	public static class KeyboardManager
	{
		private static readonly Dictionary<string, uint> s_Bindings = new Dictionary<string, uint>();

		/// <summary>The layout window that takes the commands of the key being handled.</summary>
		internal static LayoutWindow CommandTarget;

		/// <summary>
		/// Loads the bindings that <paramref name="plugin"/> ships beside it, in &lt;assembly name&gt;.keys: one a line,
		/// "context key modifiers command" (key as a <see cref="Keys"/> name, modifier bits Shift 4, Ctrl 8, Alt 16).
		/// </summary>
		public static void LoadKeyBindings(Assembly plugin)
		{
			foreach (string line in File.ReadAllLines(Path.ChangeExtension(new Uri(plugin.CodeBase).LocalPath, ".keys")))
			{
				string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 4)
					s_Bindings[BindingKey(parts[0], (int)Enum.Parse(typeof(Keys), parts[1]), int.Parse(parts[2]))] = uint.Parse(parts[3]);
			}
		}

		internal static bool IsCommandBound(uint commandID)
		{
			return s_Bindings.ContainsValue(commandID);
		}

		/// <summary>Looks the key up in the context and its parents; 0 when its command was handled.</summary>
		public static int HandleKey(int keyCode, int modifiers, IKeyboardContext context)
		{
			for (IKeyboardContext current = context; current != null; current = current.Parent)
			{
				uint commandID;
				if (s_Bindings.TryGetValue(BindingKey(current.Name, keyCode, modifiers), out commandID))
					return CommandTarget != null && CommandTarget.HandleCommand(commandID) ? 0 : 1;
			}
			return 1;
		}

		private static string BindingKey(string context, int keyCode, int modifiers)
		{
			return context + "|" + keyCode + "|" + modifiers;
		}
	}
}
